/*
 * Shows the options panel and stores the player's choices. Open reads the saved OptionData and,
 * for each setting's On/Off button pair, dims the button opposite the saved value. Action writes
 * the pressed button's value back and saves straight away, while each button's own SwitchSprite
 * press logic swaps the highlight between the two buttons.
 */
using UnityEngine;
using System;

public class OptionSurface : GUISprite {
	public void Open()
	{
		/// チェック付け		
		OptionData data = SaveData.Instance.Option;
		GUISprite board = GetSprite("OptionBoard");

		// Only the button that does not match the saved value is changed here.
		if(data.drawLine){
			SwitchSprite.InActive(board.GetSprite("LineOff"));
		}else{
			SwitchSprite.InActive(board.GetSprite("LineOn"));
		}

		if(data.drawPower){
			SwitchSprite.InActive(board.GetSprite("PowerOff"));
		}else{
			SwitchSprite.InActive(board.GetSprite("PowerOn"));
		}

		if(data.drawGuid){
			SwitchSprite.InActive(board.GetSprite("GuideOff"));
		}else{
			SwitchSprite.InActive(board.GetSprite("GuideOn"));
		}

		if(data.useBgm){
			SwitchSprite.InActive(board.GetSprite("BgmOff"));
		}else{
			SwitchSprite.InActive(board.GetSprite("BgmOn"));
		}

		if(data.useSe){
			SwitchSprite.InActive(board.GetSprite("SeOff"));
		}else{
			SwitchSprite.InActive(board.GetSprite("SeOn"));
		}
		
		IsDraw = true;
		SetIsDraw(true);

		JalsatoController.trackPageview("/BILLIARDS_SC_OPTIONS");
	}

	public override void Action(GUISprite sender)
	{
		OptionData data = SaveData.Instance.Option;

		switch(sender.name){
		case "LineOn":
			data.drawLine = true;
			break;
		case "LineOff":
			data.drawLine = false;
			break;
		case "PowerOn":
			data.drawPower = true;
			break;
		case "PowerOff":
			data.drawPower = false;
			break;
		case "GuideOn":
			data.drawGuid = true;
			break;
		case "GuideOff":
			data.drawGuid = false;
			break;
		case "BgmOn":
			data.useBgm = true;
			// Raising bBGM_SW makes BaseScene.SelfUpdate apply the new BGM setting on the next
			// frame.
			GameData.bBGM_SW = true;
			break;
		case "BgmOff":
			data.useBgm = false;
			GameData.bBGM_SW = true;
			break;
		case "SeOn":
			data.useSe = true;
			break;
		case "SeOff":
			data.useSe = false;
			break;
		default:
			break;
		}

		// Saves on every action, including names that match no case.
		SaveData.Instance.Save();

		base.Action(sender);
	}

	private void ActiveButton(GUISprite button)
	{
		button.ChangeUV(button.pixelX,
		                button.pixelY,
		                button.pixelWidth,button.pixelHeight);
	}

	private void InActiveButton(GUISprite button)
	{
		// Uses the same layout as SwitchSprite.InActive: the inactive look is the cell one sprite
		// width to the right.
		button.ChangeUV(button.pixelX+button.pixelWidth,
		                button.pixelY,
		                button.pixelWidth,button.pixelHeight);
	}
}
