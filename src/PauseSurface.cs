/*
 * Runs a pause menu that swaps its PauseBody panel with a Help or Option sub-panel, chosen by the
 * name of the pressed child button. Each open hides PauseBody, and each back button restores it.
 * Opening options goes through OptionSurface.Open, so the option buttons reflect the saved data.
 */
using UnityEngine;
using System;

public class PauseSurface : GUISprite {
	public void Open()
	{
		IsDraw = true;
		SetIsDraw(true);
		SetIsDrawSprite("PauseBody",true);
	}

	public void Close(){
		IsDraw = false;
		SetIsDraw(false);
		SetIsDrawSprite("PauseBody",false);
	}

	public override void Action(GUISprite sender)
	{
		switch(sender.name){
		case "HelpButton":
			OpenHelp();
			break;
		case "OptionButton":
			OpenOption();
			break;
		case "HelpBack":
			CloseHelp();
			break;
		case "OptionBack":
			CloseOption();
			break;
		default:
			break;
		}
	}

	private void OpenHelp()
	{
		SetIsDrawSprite("PauseBody",false);
		SetIsDrawSprite("Help",true);
	}

	private void CloseHelp()
	{
		SetIsDrawSprite("Help",false);
		SetIsDrawSprite("PauseBody",true);
	}

	private void OpenOption()
	{
		SetIsDrawSprite("PauseBody",false);
		// The cast requires the child named Option to be an OptionSurface.
		OptionSurface option = (OptionSurface)GetSprite("Option");
		option.Open();
	}

	private void CloseOption()
	{
		SetIsDrawSprite("Option",false);
		SetIsDrawSprite("PauseBody",true);
	}
}
