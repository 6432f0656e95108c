/*
 * Passes a finished photo receive on to its target panel by calling OnPostImage.
 */
using UnityEngine;

public class ViewListReceiver : MonoBehaviour {
    public PanelViewList target;

	void Start() { }

    void Update() { }

    void ReceivePhotoOver() {
        target.OnPostImage();
    }
}
