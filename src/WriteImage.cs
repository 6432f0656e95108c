/*
 * Image cell that shows a white placeholder sized from its WritingImageData. Every 0.7 seconds
 * while idle, it shows or hides itself by its distance from the world origin. A visible
 * placeholder asks a pooled ImageLoaderWT for its PNG, and the loading flag stops these checks
 * until the loader's callback.
 */
using UnityEngine;

public class WriteImage : MonoBehaviour 
{
    public UITexture image;
    private WritingImageData dataRef;

    public bool loading = false;
    private float timeCounter = 0f;
    private float timeTick = 0.7f;//时间间隔
    private float farEnough = 2.4f;//不加载更远的图片

    public void Init(ref WritingImageData data, float delay)
    {
        dataRef = data;

        if (image == null)
        {
            image = GetComponentInChildren<UITexture>();
        }

        //init value
        image.width = dataRef.width;
        image.height = dataRef.height;

        //用白图指代空相册位置
        image.mainTexture = SoftDefault.GetWhite();
    }

    private void Update() 
    {
        if (loading)
        {
            return;
        }

        if (timeCounter < timeTick)
        {
            timeCounter += Time.deltaTime;
        }
        else 
        {
            //reset
            timeCounter = 0f;

            //show or hide when close or open far
            Vector3 halfHeight = new Vector3(0, (image.transform.lossyScale.y / 2f), 0);
            // Distance is measured from a point half the object's world y-scale below it. The
            // limit is 2.4, or that half-scale when larger, so a half-scale of 3 shows within 3
            // units.
            float distance = Vector3.Distance(transform.position - halfHeight, Vector3.zero);
            bool needShow = true;

            if (halfHeight.y > farEnough)
            {
                needShow = distance > halfHeight.y ? false : true;
            }
            else 
            {
                needShow = distance > farEnough ? false : true;
            }

            SoftGlobal.ObjectShow(image.gameObject, needShow);

            if (needShow)
            {
                LoadImage(dataRef.imageUrl);
            }
        }
    }

    private void LoadImage(string path)
    {
        // Only a texture still named white, which is the placeholder, gets loaded, so a loaded
        // image is not requested again.
        if (!image.mainTexture.name.Equals("white"))
        {
            return;
        }

        if (path.Contains(".png") && image != null)
        {
            loading = true;
            GameObject imgLoader = GamePoolManager.GetInstance().AddObject(EGameProps.PicLoaderWT);
            imgLoader.GetComponent<ImageLoaderWT>().LoadImage(path, image, EImageType.Null, LoadImageOver);
        }
    }

    private void LoadImageOver(int code)
    {
        // The result code is ignored, and if the texture is still the placeholder, the next
        // visible check requests it again.
        loading = false;
    }
}
