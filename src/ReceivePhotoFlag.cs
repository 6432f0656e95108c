using UnityEngine;

/// <summary>
/// 当进入含有“PhotoReceiver”预设的界面必须检测本组件类型是否存在,否则添加
/// </summary>
public class ReceivePhotoFlag : MonoBehaviour {
}
