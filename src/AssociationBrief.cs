/*
 * Shows one club as a list entry. Init fills the name, attack, member count, distance and
 * declaration labels from an AssociationData and puts a white placeholder in the picture. While
 * the main window is shown, Update ticks about every 0.01 seconds. If root is active it asks
 * LoadImage to fetch the club face through a pooled loader; otherwise it resets any loader still
 * held. The imageUrl field tracks the load state, so only one request runs at a time and a face
 * already loaded is not fetched again. OnInfoOpen hands the club to global state and switches to
 * the club info window.
 */
using UnityEngine;

public class AssociationBrief : MonoBehaviour
{
    //Label
    public UILabel label_type;
    public UISprite tex_state;
    public UILabel label_title;
    public UILabel label_info;
    public UILabel[] label_tips;
    public UITexture pic_image;  //image

    //Var
    public AssociationData data;
    public GameObject root;
    private float timeCounter;
    private float timeTick = 0.01f;
    private string imageUrl = string.Empty;
    private ImageLoaderWT imageLoader;

    //Init
    public void Init(AssociationData info)
    {
        // Starting the counter at timeTick makes the first Update after Init act at once instead
        // of waiting one tick.
        timeCounter = timeTick;
        data = info;

        label_type.enabled = false;
        tex_state.enabled = false;
        label_title.text = data.name;
        label_tips[0].text = data.ATK.ToString();
        label_tips[1].text = data.memberNum.ToString();
        // A distance at or above MaxDistance counts as unknown and shows " ?km". Below that,
        // values over 99 show as ">99km" and the rest get one decimal, e.g. 12.34 becomes
        // "12.3km".
        if (data.distance < SoftGlobal.MaxDistance)
        {
            if (data.distance > 99)
            {
                label_tips[2].text = ">99km";
            }
            else
            {
                label_tips[2].text = data.distance.ToString("f1") + "km";
            }
        }
        else
        {
            label_tips[2].text = " ?km";
        }
        label_info.text = data.declare;
        pic_image.mainTexture = SoftDefault.GetWhite();
        // Clearing the remembered URL lets the next tick load the face for the new data.
        imageUrl = string.Empty;
    }


    //Update
    void Update()
    {
        if (SoftManager.Singleton().curWindowType != WindowType.Main)
        {
            return;
        }

        if (timeCounter < timeTick)
        {
            timeCounter += Time.deltaTime;
        }
        else
        {
            timeCounter = 0;

            if (root.activeSelf)
            {
                LoadImage();
            }
            else
            {
                if (imageLoader != null)
                {
                    imageLoader.RestNull();
                }
            }
        }
    }


    //Opreation
    public void LoadImage()
    {
        if (data == null)
        {
            return;
        }

        if (pic_image != null)
        {
            //检查当前头像是否已经加载
            if (data.face.Equals(imageUrl) || imageUrl.Equals("loading"))
            {
                return;
            }

            // imageUrl holds the face URL once it has loaded, "loading" while a request is out, or
            // empty. Setting "loading" here blocks further requests until LoadImageOver runs.
            imageUrl = "loading";
            if (imageLoader != null && imageLoader.gameObject.activeSelf)
            {
                imageLoader.RestNull();
            }
            GameObject go = GamePoolManager.GetInstance().AddObject(EGameProps.PicLoaderWT);
            imageLoader = go.GetComponent<ImageLoaderWT>();
            imageLoader.LoadImage(data.face, pic_image, EImageType.ClubImage, LoadImageOver);
        }
    }

    //图片加载回调
    private void LoadImageOver(int code)
    {
        // Code 1 records the face as loaded. Any other code empties imageUrl, so a later tick
        // retries. Dropping the loader reference stops Update from resetting a loader that has
        // already finished.
        if (code == 1)
        {
            imageUrl = data.face;
        }
        else
        {
            imageUrl = string.Empty;
        }
        imageLoader = null;
    }


    //Question
    public void OnInfoOpen()
    {
        SoftManager.Singleton().panelAssociationInfo.curPanelIndex = 1;
        SoftManager.Singleton().curWindowType = WindowType.ClubInfo;
        SoftGlobal.curClubID = this.data.ID;
        SoftGlobal.curClub = data;
    }
}
