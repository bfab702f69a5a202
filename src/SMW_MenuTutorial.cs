/*
 * Tutorial slide carousel. Show moves the back arrow on TV, hides the back sprite and gives the
 * back button an ID that no case handles. On tablets it shrinks the slides to 70%, then shows the
 * menu. Releasing pages 0 through 5 shifts the carousel by slideDir. Releasing page 5, or
 * highlighting page 6, makes the back sprite visible and gives the back button the calling-menu
 * ID. Option_Back hides the menu.
 */
using UnityEngine;

public class SMW_MenuTutorial : FigMenu
{
    public FigSpriteLabel titleText;
	public GameObject Fader;
	public GameObject backButton;
	public FigSprite backSprite;
    public FigSprite[] slides;
    public FigButton carousel;
    public int slideDir;
    public Transform backArrow;

    public override void Show()
    {
        if (FigPlatformManager.instance.isTV)
        {
            // TV layouts move the arrow to (48, -48) and keep its depth.
            backArrow.localPosition = new Vector3(48, -48, backArrow.localPosition.z);
        }

        // Alpha 0 keeps the back sprite invisible until a later slide raises its alpha again.
        backSprite.color = new Color(255f, 255f, 255f, 0f);
		backButton.GetComponent<FigButton>().gameID = "Option_";
		
		if(FigPlatformManager.instance.isTablet)
		{
			// Scaling happens before base.Show, so the slides already have their size when the
			// menu appears.
			for(int i=0;i< slides.Length; i++)
			{
				slides[i].scale = new Vector2(0.7f,0.7f);
			}
		}
		
        base.Show();
        slideDir = 1;
    }
    
    public override void Hide()
    {
        base.Hide();
    }
    
    public override void MenuButtonRelease(string inID, FigButton inButton)
    {
        switch (inID)
        {
            case "Option_Screen00":

                Debug.Log("Screen01");
                slideDir = 1;
                carousel.ShiftCarousel(slideDir);

                break;
            case "Option_Screen01":

                Debug.Log("Screen01");
                carousel.ShiftCarousel(slideDir);

                break;

            case "Option_Screen02":

                Debug.Log("Screen02");
                carousel.ShiftCarousel(slideDir);
                break;
            case "Option_Screen03":

                Debug.Log("Screen03");
                carousel.ShiftCarousel(slideDir);
                break;
            case "Option_Screen04":

                Debug.Log("Screen04");
                carousel.ShiftCarousel(slideDir);
                break;
            case "Option_Screen05":

                Debug.Log("Screen05");
                carousel.ShiftCarousel(slideDir);


                backSprite.color = new Color(255f, 255f, 255f, 255f);
                // Same switch as the page-6 highlight below; whichever the player reaches first
                // turns the back button on.
                backButton.GetComponent<FigButton>().gameID = "Menu_CallingMenu";
                
                break;
            case "Option_Screen06":

                Debug.Log("Screen06");
                break;
            case "Option_Screen07":

                Debug.Log("Screen07");
                break;
            case "Option_Back":
                Debug.Log("Back");
                OptionBack();
                break;
        }
    }

    void OptionBack()
    {
        Hide();
    }

    public override void ButtonHighlight(string inID, FigButton inButton)
    {
        switch (inID)
        {
            case "Option_Screen00":

                break;
            case "Option_Screen01":

                break;
            case "Option_Screen02":

                break;
            case "Option_Screen03":

                break;
            case "Option_Screen04":

                break;
            case "Option_Screen05":

                break;
            case "Option_Screen06":
                backSprite.color = new Color(255f, 255f, 255f, 255f);
                backButton.GetComponent<FigButton>().gameID = "Menu_CallingMenu";

                break;
            case "Option_Screen07":

                break;
        }
    }
}
