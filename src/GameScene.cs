using UnityEngine;

public class GameScene : BaseScene
{
	public int screenRate = 1;
	public PlayerType CurrentPlayer;
	public GamePhase Phase;
	public Camera CurrentCamera;
	public void ChangeTopCamera() { }
	public void ChangePreviewCamera(int idx) { }
	public Transform CreateHandball() { return null; }
	public void CreatePutArea(bool all) { }
	public void StartPutProcess() { }
	public void MoveHandball(Vector3 point) { }
	public float GetHandballRadius() { return 0; }
	public Vector3 GetHandballPositionOnScreen() { return Vector3.zero; }
	public Vector3 GetTargetBallPositionOnScreen() { return Vector3.zero; }
	public void PutBreakshotEnemy() { }
	public void EnemyShot() { }
	public void DrawEnemyInfoThink() { }
	public void DrawEnemyInfoShot() { }
	public void ExecEnemyShot() { }
	public void IsDrawInfo(bool draw, PlayerType player) { }
	public void StartBankingShot() { }
	public void StartBreakshot() { }
	public bool GetIsCurrentPocketedBall(int i) { return false; }
}
