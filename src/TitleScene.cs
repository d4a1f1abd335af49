using UnityEngine;

public class TitleScene : BaseScene
{
	public void Activated() { }
	public void Interrupted() { }
	public void SceneChange() { GameData.SceneChange(); }
	public void PressButton(string buttonName) { }
}
