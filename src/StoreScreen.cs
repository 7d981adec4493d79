/*
 * Store menu that builds its cards. Open hides the templates, picks one available daily offer at
 * random, starts the two-page daily scroller at a random end and calls Refresh. Refresh destroys
 * every generated card and page icon, then uses GenerateCard to build cards for the daily offer,
 * the first three regular offers and the free offers. Update fades the page icons and snaps the
 * scroller, while TimedGemsWaitTimeHours and SetGemTime keep the "lastGemsTime" player pref that
 * StoreCard's timed free offer reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreScreen : MenuScreen
{
    [Header("Store")]
    public RectTransform dailyOffersSection;

    public RectTransform gemsSection;
    public RectTransform freeOffersSection;
    public RectTransform adsOffersSection;

    public ScrollRect dailyScrollRect;
    public Image pageIconTemplate;
    /// <summary>
    /// One icon per daily page, rebuilt by each Refresh.
    /// </summary>
    List<Image> pageIcons = new List<Image>();

    public StoreCard storeCardTemplate;
    public Transform storeContentsHolder;

    public RectTransform dailyCardsHolder;
    public RectTransform coinCardsHolder;
    public RectTransform gemCardsHolder;
    public RectTransform freeCardsHolder;

    [Header("Data")]
    public OfferData removeAdsOffer;
    public OfferData[] dailyOffers;
    public OfferData[] dailyOffersSlot1;
    public OfferData[] dailyOffersSlot2;
    public OfferData[] regularOffers;

    [Header("Graphics")]
    public CardBackground[] cardBackgrounds;

    /// <summary>
    /// Cards made by GenerateCard, destroyed at the start of the next Refresh.
    /// </summary>
    List<StoreCard> generatedCards = new List<StoreCard>();
    
    System.Random rnd;

    OfferData dailyOffer;
    // The free offers, made on the first Refresh and reused by the later ones.
    OfferData adOffer, gemsForTimeOffer;

    /// <summary>
    /// Sprite pair for one CardColorType; StoreCard uses the first entry whose color matches.
    /// </summary>
    [Serializable]
    public class CardBackground {
        [HideInInspector]
        public string Name;
        public CardColorType color;
        public Sprite backgroundSprite;
        public Sprite borderSprite;
    }

    public override void Open(bool useAnimation = true, bool setPreviousMenu = true)
    {
        base.Open(useAnimation, setPreviousMenu);

        pageIconTemplate.gameObject.SetActive(false);
        storeCardTemplate.gameObject.SetActive(false);
        RandomizeDailyOffers();
        // Each end of the scroller is chosen with equal odds, so either daily page can show first;
        // velocity is cleared so the scroller does not drift away from it.
        dailyScrollRect.normalizedPosition = Vector2.zero;
        if( UnityEngine.Random.value > 0.5f) {
            dailyScrollRect.normalizedPosition = new Vector2(1, 0);
        }
        dailyScrollRect.velocity = Vector2.zero;
        The.guiControl.HideProgressBar();
        Refresh ();
    }
        
    void Update() {
        // Icon 0 belongs to the left end and icon 1 to the right: at x = 0.25, icon 0 gets alpha
        // Lerp(0.3, 1, 0.75) = 0.825 and icon 1 gets 0.475. Only two icons are built, so every
        // index past 0 uses x.
        for (int i = 0, pageCount = pageIcons.Count; i < pageCount; i++) {
            float val;
            if( i == 0) {
                val = 1 - dailyScrollRect.normalizedPosition.x;
            } else {
                val = dailyScrollRect.normalizedPosition.x;    
            }
            Color c = Color.white;
            c.a = Mathf.Lerp( 0.3f, 1, val);
            pageIcons [i].color = c;
        }

        // Once released, a scroller resting between the ends is pushed toward the nearer one:
        // below 0.5, positive velocity moves the content right and x toward 0, and above 0.5 the
        // reverse. At exactly 0.5 nothing is pushed.
        if( !Input.GetMouseButton(0)) {
            if( dailyScrollRect.normalizedPosition.x < 0.5f && dailyScrollRect.normalizedPosition.x > 0) {
                dailyScrollRect.velocity += new Vector2( 3000 * Time.deltaTime, 0);
            } else if( dailyScrollRect.normalizedPosition.x > 0.5f && dailyScrollRect.normalizedPosition.x  < 1) {
                dailyScrollRect.velocity += new Vector2( -3000 * Time.deltaTime, 0);
            }
        }
    }

    public override void Close(bool useAnimation = true)
    {
        base.Close(useAnimation);
        The.guiControl.UnhideProgressBar();
    }

    public void Refresh( bool refreshRandoms = false)
    {
        rnd = new System.Random( Var.lastDay);

        // Remove all generated cards
        foreach (StoreCard card in generatedCards) {
            Destroy( card.gameObject);
        }
        generatedCards.Clear();

        foreach (var img in pageIcons) {
            Destroy( img.gameObject);
        }
        pageIcons.Clear();

        if (dailyOffer != null) {
            dailyOffersSection.gameObject.SetActive( true);
            // The daily offer always gets the Wide purple layout at level 1.
            GenerateCard( storeCardTemplate, dailyOffer, CardColorType.Purple, 1, false, dailyCardsHolder, StoreCard.Design.Wide, StoreCard.ButtonType.Normal);
        } else {
            dailyOffersSection.gameObject.SetActive( false);
        }

        // Generate icon pages
        for (int p = 0; p < 2; p++) {
            Image img = Instantiate( pageIconTemplate, pageIconTemplate.transform.parent);
            img.transform.localPosition = Vector3.zero;
            img.transform.localScale = Vector3.one;
            img.gameObject.SetActive(true);
            img.name = "Page" + (p + 1);
            pageIcons.Add( img);
        }


        // regularOffers needs at least three entries; the third is the gold popular card, and i is
        // the level that picks each card's pile.
        for (int i = 0; i < 3; i++) {

            // Generate three gems offers
            CardColorType color = CardColorType.Blue;
            bool isPopular = false;
            if (i == 2) {
                isPopular = true;
                color = CardColorType.Gold;
            }
            GenerateCard( storeCardTemplate, regularOffers[i], color, i, isPopular, gemCardsHolder, StoreCard.Design.Small, StoreCard.ButtonType.Normal);
        }

        // Free stuff
        // Gems for ad
        if (Var.gemsForAdsToday < Var.gemsForAdsDayMax) {
            if (adOffer == null)
                adOffer = ScriptableObject.CreateInstance<OfferData>();
            adOffer.gems = Var.gemsForAd;
            adOffer.buttonType = StoreCard.ButtonType.WatchAd;
            GenerateCard( storeCardTemplate, adOffer, CardColorType.Purple, 1, false, freeCardsHolder, StoreCard.Design.Small, StoreCard.ButtonType.Free);
        }

        // Gems for time
        if (gemsForTimeOffer == null)
            gemsForTimeOffer = ScriptableObject.CreateInstance<OfferData>();
        gemsForTimeOffer.gems = Var.gemsForTime;
        gemsForTimeOffer.buttonType = StoreCard.ButtonType.Free;
        gemsForTimeOffer.timedOffer = true;
        gemsForTimeOffer.offerWaitTimeHours = Var.freeGemsWaitTime;
        GenerateCard( storeCardTemplate, gemsForTimeOffer, CardColorType.Purple, 1, false, freeCardsHolder, StoreCard.Design.Small, StoreCard.ButtonType.Free);

        // Remove ads
        if (Var.adsEnabled) {
            GenerateCard( storeCardTemplate, removeAdsOffer, CardColorType.Purple, 1, false, freeCardsHolder, StoreCard.Design.Small, StoreCard.ButtonType.Free);
        }
    }

    void GenerateCard( StoreCard cardTemplate, OfferData data, CardColorType colorType, int level, bool popular, RectTransform holder, StoreCard.Design design, StoreCard.ButtonType buttonType) {
        StoreCard card = Instantiate( cardTemplate, holder);
        card.transform.localPosition = Vector3.zero;
        card.transform.localScale = Vector3.one;

        card.buttonType = data.buttonType;

        // Any skin other than "Duck" is sold for gems; every other offer keeps the button type
        // stored in its data.
        if (data.skin && data.skin.name != "Duck") {
            card.buttonType = StoreCard.ButtonType.BuyWithGems;
        } else {
            card.buttonType = data.buttonType;
        }
        // These fields are set before activation and Refresh, since Refresh and LateUpdate read
        // them.
        card.design = design;
        card.data = data;
        card.level = level;
        card.isPopular = popular;

        card.colorType = colorType;
        card.gameObject.SetActive( true);
        card.Refresh();
        generatedCards.Add(card);
    }

    public float TimedGemsWaitTimeHours() {
        // The first call with no saved time seeds it 3 hours 57 minutes in the past and returns
        // -1, which keeps the timed card locked; with a 4 hour wait, later calls report about 3.95
        // hours and the card unlocks roughly three minutes afterwards.
        long _lastFreeGemsTime = Int64.Parse (PlayerPrefs.GetString ("lastGemsTime", "-1"));
        if (_lastFreeGemsTime == -1) {
            PlayerPrefs.SetString ("lastGemsTime", DateTime.Now.Subtract( new TimeSpan( 3, 57, 0)).ToFileTime().ToString());
            Var.SaveData ();
            return -1;
        }

        // File times count 100-nanosecond ticks, so dividing by 10,000,000 gives whole seconds,
        // which are then turned into hours capped at 24.
        long timeDiff = (((DateTime.Now.ToFileTime()) - _lastFreeGemsTime) / 10000000);
        return Mathf.Min(24, timeDiff / 3600.0f);
    }

    public void SetGemTime() {
        // Stamps the claim moment in the same file-time format, then saves.
        PlayerPrefs.SetString ("lastGemsTime", DateTime.Now.ToFileTime().ToString());
        Var.SaveData ();
    }

    /// <summary>
    /// Each available daily offer has equal odds, since Range's int maximum is exclusive; with
    /// none, dailyOffer is null and Refresh hides the daily section.
    /// </summary>
    private void RandomizeDailyOffers() {
        List<OfferData> listOfOffers = new List<OfferData>();
        foreach (OfferData o in dailyOffers)
        {
            if (o.IsAvailable())
            {
                listOfOffers.Add(o);
            }
        }

        if (listOfOffers.Count > 0)
        {
            dailyOffer = listOfOffers[UnityEngine.Random.Range(0, listOfOffers.Count)];
        }
        else
        {
            dailyOffer = null;
        }
    }
    
    /// <summary>
    /// In the editor only, each background entry is named after its color so the inspector lists
    /// them by color.
    /// </summary>
    void OnValidate()
    {
        if( !Application.isPlaying) {
            foreach (var cardBackground in cardBackgrounds) {
                cardBackground.Name = cardBackground.color.ToString();
            }
        }
    }
}
