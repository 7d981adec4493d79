/*
 * Shows one ship skin as a shop tile. Setup stores the skin, runs Refresh and adds a power
 * description for each power whose type is not None. Refresh clones the skin model once under
 * graphicsHolder, fills the texts, and picks the background and texture from ownership and price.
 * LateUpdate fades the model's materials by the tile's and the parent canvas's alpha.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIShipSkin : MonoBehaviour {

	public ShipSkin skin;

	public Transform graphicsHolder;

	Transform graphics;

	public GameEffect buyEffect;

	public Text boatTitle;
	public Text boatDesc;

	CanvasGroup canvasGroup;

	public Sprite affordableLockedFrame;
	public Sprite expensiveLockedFrame;
	public Color affordableBgColor = Color.white;
	public Color expensiveBgColor = Color.white;

	MeshRenderer[] rends;

	internal CanvasGroup parentCanvas;

	public GameObject normalBg;
	public GameObject lockedBg;
	public Image lockedFrame;
	public Image lockedBgObj;

	[Header("Powers")]
	public RectTransform powerDescriptionHolder;
	public PowerDescription powerDescTemplate;
	public GameObject specialBg;

	public Transform shine;

	void Awake()
	{
		canvasGroup = GetComponent<CanvasGroup>();

		// The template stays hidden; only its clones are shown.
		powerDescTemplate.gameObject.SetActive(false);
	}

	public void Setup(ShipSkin newSkin)
	{
		skin = newSkin;

		// Refresh runs first so the cloned model's renderers are included in the shader loop
		// below.
		Refresh();

		foreach (MeshRenderer rend in transform.GetComponentsInChildren<MeshRenderer>(true)) {
			foreach (Material mat in rend.materials) {
				mat.shader = The.guiControl.shopMenu.skinModelShader;
				mat.shader = Shader.Find("Unlit/Texture");
			}

		}

		foreach (BoatPower p in skin.powers) {
			if (p.type != BoatPower.Type.None) {
				PowerDescription desc = Instantiate (powerDescTemplate, powerDescriptionHolder);
				desc.transform.localPosition = Vector3.zero;
				desc.transform.localScale = Vector3.one;

				desc.SetPower (p);
				
				desc.gameObject.SetActive(true);
			}
		}
	}

	void LateUpdate()
	{
		if(parentCanvas)
		{
			foreach(MeshRenderer rend in rends)
			{
				foreach(Material mat in rend.materials)
				{
					// Own alpha times parent alpha: 0.5 and 0.8 give 0.4.
					mat.SetFloat("_Visibility",canvasGroup.alpha * parentCanvas.alpha);
				}
			}
		}
	}

	public void Unlock()
	{
		if(buyEffect)
		{
			buyEffect.gameObject.SetActive(true);
		}
		Refresh();
	}

	public void Refresh()
	{
		if(!skin)
		{
			return;
		}

		// The clone is made once per tile; later calls only update the texts and materials.
		if(!graphics)
		{
			graphics = Instantiate(skin,graphicsHolder).transform;
			graphics.localPosition = skin.uiOffset;
			graphics.localRotation = Quaternion.identity;
			graphics.localScale = Vector3.one * skin.uiScale;

			if (shine) {
				shine.transform.position = graphics.GetComponent<ShipSkin> ().graphicsCenter.position;
			}

			// rends is filled here, so LateUpdate depends on Refresh having run with a skin.
			rends = transform.GetComponentsInChildren<MeshRenderer>(true);

			var ts = transform.GetComponentsInChildren<Transform>(true);

			// Every child, including the clone, is moved to layer 5.
			foreach(Transform t in ts)
				t.gameObject.layer = 5;
		}

		if(boatTitle)
		{
			boatTitle.text = skin.shipTitle;
		}

		if (boatDesc) {
			boatDesc.text = skin.shipDescription;
		}

		specialBg.SetActive (false);
		normalBg.SetActive (false);
		lockedBg.SetActive (false);

		// Powered skins always get the special background; otherwise ownership, checked by this
		// object's name, picks the normal or the locked one.
		if (skin.HasPowers ()) {
			specialBg.SetActive (true);
		} else if (Var.boughtShips.Contains (gameObject.name)) {
			normalBg.SetActive (true);
		} else {
			lockedBg.SetActive (true);

			// Locked tiles show whether second currency covers the price: 600 against 500 is
			// affordable.
			if (Var.secondCurrency >= skin.price) {
				lockedFrame.sprite = affordableLockedFrame;
				lockedBgObj.color = affordableBgColor;
			} else {
				lockedFrame.sprite = expensiveLockedFrame;
				lockedBgObj.color = expensiveBgColor;
			}


		}

		// The active texture is used when the skin is owned by skin.name, sold for real currency,
		// affordable or powered; the disabled one is used only when none of these holds.
		if(Var.boughtShips.Contains(skin.name) || skin.buyForRealCurrency || Var.secondCurrency >= skin.price || skin.HasPowers())
		{
			foreach(MeshRenderer rend in rends)
			{
				foreach(Material mat in rend.materials)
				{
					mat.mainTexture = skin.activeTexture;

					mat.shader = The.guiControl.shopMenu.skinModelShader;
					mat.shader = Shader.Find("Unlit/Texture");
				}

			}
		}
		else
		{
			foreach(MeshRenderer rend in rends)
			{
				foreach(Material mat in rend.materials)
				{
					mat.mainTexture = skin.disabledTexture;

					mat.shader = The.guiControl.shopMenu.skinModelShader;
					mat.shader = Shader.Find("Unlit/Texture");
				}

			}
		}
	}
}
