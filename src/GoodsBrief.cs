/*
 * Shows one goods entry as a card with a title, address, price and review status, and loads its
 * picture only while the card is on screen. Init fills the labels. After that, Update shows root
 * only while the card is inside the clip area. In market windows it checks every timeTick seconds,
 * loads the image when the card is visible and resets the loader when it is not. The imageUrl
 * field marks whether a load is running or done, to stop repeated requests.
 */
using UnityEngine;

public class GoodsBrief : MonoBehaviour
{
	public EGoodsType type;
	public UITexture tex_image;
	public UILabel label_title;
	public UILabel label_adress;
	public UILabel label_price;
	public UILabel label_check;
	public GoodsData data;
	public GameObject root;

	private float timeCounter;
	/// <summary>
	/// Seconds between visibility checks in Update.
	/// </summary>
	private float timeTick = 0.01f;
	private ImageLoaderWT imageLoader;
	/// <summary>
	/// Empty means no image loaded, "loading" means a request is running, and data.image means the
	/// load has finished.
	/// </summary>
	private string imageUrl = string.Empty;

	public void Init (GoodsData data)
	{
		// Starting the counter at timeTick makes the first Update in a market window check at once
		// instead of waiting.
		timeCounter = timeTick;
		root.SetActive (true);
		int typeIndex = (int)data.type;
		this.data = data;
		type = data.type;
	
		label_title.text = string.Format (SoftString.DefaultMarket.Description, SoftGlobal.MarketTypeColor [typeIndex], SoftString.DefaultGoods.Kind_selector [typeIndex], data.title);
		label_adress.text = string.Format (SoftString.DefaultMarket.Address, data.address);
		label_price.text = string.Format (SoftString.DefaultMarket.Price, data.price);
		// NULL and CHECK both show the Checking text. Any status not listed here leaves the label
		// blank.
		if (data.status == EGoodsStatus.NULL)
		{
			label_check.text = SoftString.DefaultMarket.Checking;
		}
		else if (data.status == EGoodsStatus.CHECK)
		{
			label_check.text = SoftString.DefaultMarket.Checking;
		}
		else if (data.status == EGoodsStatus.REJECT)
		{
			label_check.text = SoftString.DefaultMarket.Reject;
		}
		else if (data.status == EGoodsStatus.Obsolete)
		{
			label_check.text = SoftString.DefaultMarket.Obsolete;
		}
		else
		{
			label_check.text = string.Empty;
		}
		// Shows a white texture and clears imageUrl, so the next visible check loads the new goods
		// image.
		tex_image.mainTexture = SoftDefault.GetWhite ();
		root.SetActive (false);
		imageUrl = string.Empty;
	}

	void Update ()
	{
		root.SetActive (SoftGlobal.InClip (gameObject));
		if (SoftManager.Singleton ().curWindowType == WindowType.MarketBlack ||
			SoftManager.Singleton ().curWindowType == WindowType.MarketWhite)
		{
			if (timeCounter < timeTick)
			{
				timeCounter += Time.deltaTime;
			}
			else
			{
				timeCounter = 0;
				if (root.activeSelf)
				{
					LoadImage ();
				}
				else
				{
					if (imageLoader != null)
					{
						imageLoader.RestNull ();
					}
				}
			}
		}
	}

	public void LoadImage ()
	{
		if (data == null)
		{
			return;
		}
		if (tex_image != null)
		{
			// Stops when this image is already shown or a request is still running.
			if (data.image.Equals (imageUrl) || imageUrl.Equals ("loading"))
			{
				return;
			}
			imageUrl = "loading";
			if (imageLoader != null && imageLoader.gameObject.activeSelf)
			{
				imageLoader.RestNull ();
			}
			// Takes a loader from the pool. Any active earlier loader has just been reset above.
			GameObject obj = GamePoolManager.GetInstance ().AddObject (EGameProps.PicLoaderWT);
			imageLoader = obj.GetComponent<ImageLoaderWT> ();
			imageLoader.LoadImage (data.image, tex_image, EImageType.GoodImage, LoadImageOver);
		}
		else
		{
			tex_image.mainTexture = SoftDefault.GetGoodsImage ();
		}
	}

	/// <summary>
	/// Code 1 records the URL so the image will not load again. Any other code clears it, so the
	/// next visible check tries again.
	/// </summary>
	private void LoadImageOver (int code)
	{
		if (code == 1)
		{
			imageUrl = data.image;
		}
		else
		{
			imageUrl = string.Empty;
		}
		imageLoader = null;
	}

	/// <summary>
	/// Stores this goods entry as the current one and switches the window type to the goods details
	/// view.
	/// </summary>
	public void OnGoodsOpen ()
	{
		SoftGlobal.curGoodsID = data.ID;
		SoftGlobal.curGoods = SoftGlobal.GetGoodsData (data.ID);
		SoftManager.Singleton ().curWindowType = WindowType.GoodsInfo;
	}
}
