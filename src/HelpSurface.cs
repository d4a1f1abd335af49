/*
 * Runs a help screen made of an index with three topic buttons and a paged viewer that loads one
 * texture per page into the Text child. Action routes on the name of the child button that was
 * pressed. Picking a topic sends analytics, resets to the first page, swaps the index controls for
 * the viewer controls and shows the page count. The arrows wrap around, and the current and total
 * page numbers are drawn by shifting UVs on a digit sheet.
 */
using UnityEngine;
using System;

public class HelpSurface : GUISprite {
	/// <summary>
	/// Page counts for each topic; the viewer reads them through mMaxPage.
	/// </summary>
	private const sbyte ControlMaxPage = 7;
	private const sbyte NineMaxPage = 7;
	private const sbyte EightMaxPage = 9;
	/// <summary>
	/// The enum value is used as a row index into the subtitle sheet, so Index selects row 0 and
	/// the order of the values matters.
	/// </summary>
	private enum PageType {
		Index,
		Control,
		Nineball,
		Eightball,
	};

	private string mBaseName;
	private sbyte mMaxPage;
	private sbyte mNowPage;

	/// <summary>
	/// Suffix appended to every help texture name.
	/// </summary>
	public string textureSize = "_320"; 
	public override void Action (GUISprite sender)
	{
		switch(sender.name){
		case "ControlButton":
			JalsatoController.trackEvent( "HELP", "BILLIARDS_BTN_HELP_CONTROLS", "HELP_CONTROLS", 1 );	
			JalsatoController.trackPageview("/BILLIARDS_SC_CONTROLS");
			ChangePageType(PageType.Control);
			break;
		case "NineRuleButton":
			JalsatoController.trackEvent( "HELP", "BILLIARDS_BTN_HELP_9RULES", "HELP_9RULES", 1 );
			JalsatoController.trackPageview("/BILLIARDS_SC_9BALL");
			ChangePageType(PageType.Nineball);
			break;
		case "EightRuleButton":
			JalsatoController.trackEvent( "HELP", "BILLIARDS_BTN_HELP_8RULES", "HELP_8RULES", 1 );
			JalsatoController.trackPageview("/BILLIARDS_SC_8BALL");
			ChangePageType(PageType.Eightball);
			break;
		case "IndexButton":
			SetIsDrawIndex(true);
			break;
		case "RightArrow":
			NextPage();
			break;
		case "LeftArrow":
			PrevPage();
			break;
		default:
			Debug.Log("name errow!");
			break;
		}

		base.Action (sender);
	}

	private void ChangePageType(PageType type)
	{
		// The page is reset before the switch so that every topic opens on its first page.
		mNowPage = 0;

		switch(type){
		case PageType.Control:
			mBaseName = "help_operation_";
			mMaxPage = ControlMaxPage;
			break;
		case PageType.Nineball:
			mBaseName = "help_nine_";
			mMaxPage = NineMaxPage;
			break;
		case PageType.Eightball:
			mBaseName = "help_eight_";
			mMaxPage = EightMaxPage;
			break;
		}

		// This must come after mMaxPage is set, because hiding the index draws the total page
		// number from it.
		SetIsDrawIndex(false);		
		OpenPage(0);
	}

	private void OpenPage(sbyte page)
	{
		GUISprite text = GetSprite("Text");
		var lang = GameData.GetLangauge();
		string fileName = null;
		Debug.Log ("lang " + lang);
		if (GameData.IsDownloadResourceUse() == false) {
			// Example: base help_nine_ and page 2 give Texture/help_nine_03_320; the page number
			// is shown from one and padded to two digits. The Texture/ prefix is added only when
			// downloaded resources are not in use.
			fileName = "Texture/" + mBaseName + string.Format("{0:D2}", (page + 1)) + textureSize;
			Debug.Log("fileName a " + fileName);
		} else {
			fileName = mBaseName + string.Format("{0:D2}", (page + 1)) + textureSize;
			Debug.Log("fileName b " + fileName);
		}

		text.LoadTexture(fileName);
		text.IsDraw = true;
		text.SetIsDraw(true);

		GUISprite pageNow = GetSprite("PageNow");
		ChangeNumberUV(pageNow,page);
	}

	private void NextPage()
	{
		mNowPage = (sbyte)(mNowPage + 1);

		// Wraps forward. Example: page 6 with a maximum of 7 becomes 7, which is not below 7, so
		// it returns to 0.
		mNowPage = (mNowPage >= mMaxPage) ? (sbyte)0 : mNowPage;
		OpenPage(mNowPage);
	}

	private void PrevPage()
	{
		mNowPage = (sbyte)(mNowPage - 1);
		
		// Wraps backward: going back from page 0 gives -1, which becomes mMaxPage - 1.
		mNowPage = (mNowPage < 0) ? (sbyte)(mMaxPage - 1) : mNowPage;
		OpenPage(mNowPage);
	}

	private void SetIsDrawIndex(bool isDraw)
	{
		SetIsDrawSprite("Board",isDraw);
		SetIsDrawSprite("ControlButton",isDraw);
		SetIsDrawSprite("NineRuleButton",isDraw);
		SetIsDrawSprite("EightRuleButton",isDraw);
		SetIsDrawSprite("HelpBack",isDraw);

		SetIsDrawSprite("Text",!isDraw);
		SetIsDrawSprite("LeftArrow",!isDraw);
		SetIsDrawSprite("RightArrow",!isDraw);		
		SetIsDrawSprite("IndexButton",!isDraw);
		SetIsDrawSprite("PageNow",!isDraw);
		SetIsDrawSprite("PageMax",!isDraw);
		SetIsDrawSprite("PageSlash",!isDraw);

		if(isDraw){
			SetupSubtitle(PageType.Index);
		}else{
			GUISprite pageMax = GetSprite("PageMax");
			// Passes mMaxPage - 1, the same zero-based index that OpenPage passes to PageNow for
			// the last page.
			ChangeNumberUV(pageMax,(sbyte)(mMaxPage-1));
		}
	}

	private void SetupSubtitle(PageType page)
	{
		GUISprite subtitle = GetSprite("Subtitle");

		// Shifts the subtitle UV down one sprite height for each PageType value.
		subtitle.ChangeUV(subtitle.pixelX,
		                  subtitle.pixelY+subtitle.pixelHeight*(int)page,
		                  subtitle.pixelWidth,subtitle.pixelHeight);
	}

	private void ChangeNumberUV(GUISprite sprite, sbyte num)
	{
		// The digit sheet has five cells per row: values 0 to 4 use the first row, and values 5 to
		// 9 use the second row at column num % 5. Example: 7 maps to column 2 of the second row.
		int x = sprite.pixelX + sprite.pixelWidth*((num<5)?num:num%5);
		int y = (num < 5) ? sprite.pixelY : sprite.pixelY + sprite.pixelHeight;
		
		sprite.ChangeUV(x,y,sprite.pixelWidth,sprite.pixelHeight);
	}
}
