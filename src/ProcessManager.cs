using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ゲーム中で使われるプロセスを管理するクラス
/// 
/// プロセスの並列実行はProcessMachineでやってください
/// </summary>
public class ProcessManager {
	/// <summary> プロセスリスト </summary>
	protected List<Process> mProcessList;

	/// <summary> アップデート用に一時保存するリスト </summary>
	protected List<Process> mUpdateList;

	private bool mIsPause;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ProcessManager()
	{
		mProcessList = new List<Process>();
		mUpdateList = new List<Process>();
	}

	public bool IsPause
	{
		get
		{
			return mIsPause;
		}
		// Also pauses every listed process; ones attached later take the flag in Attach.
		set
		{
			mIsPause = value;
			foreach(Process process in mProcessList)
			{
				process.IsPaused = value;
			}
		}
	}

	/// <summary> 
	/// 現在管理しているプロセスを削除する
	/// </summary>
	public void Destroy()
	{

		// プロセスリストの要素をすべてデタッチする
		foreach (Process process in mProcessList.ToArray()) {
			Detach(process);
		}
	}

	/// <summary>
	/// 登録されているプロセスのアップデートを行う
	/// </summary>
	public void UpdateProcesses()
	{
		// アップデート用リストにプロセスリストの要素をコピーする
		mUpdateList.Clear();
		foreach (Process process in mProcessList) {
			mUpdateList.Add(process);
		}

		foreach (Process data in mUpdateList) {
			if (data.IsDead) {
				// プロセスの後処理
				Process next = data.Next;
				// A dead process hands its place to its Next; both links are cut first so the old
				// chain is not reached again.
				if (next != null) {
					/// 次のプロセスがある場合は登録を行う
					data.Next = null;
					next.Prev = null;
					Attach(next); 
				}
				// 死んでいる場合は登録の削除を行う
				Detach(data);
			} else if (data.IsActive && !data.IsPaused) {			
				// 生きているものはアップデートを行う
				data.onUpdate();
			}
		}
	}

	/// <summary>
	/// 指定プロセスの存在確認
	/// </summary>
	/// <param name="type">プロセスの型</param>
	/// <returns>指定プロセスの存在有無</returns>
	public bool IsProcessActive( int type ) {
		foreach ( Process data in mProcessList ) {
			if (data.Type == type) {
				// A dead process still counts while it has a successor waiting.
				if ( !data.IsDead || data.Next != null) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// プロセスの登録を行う
	/// </summary>
	/// <param name="process">プロセス</param>
	public void Attach(Process process)
	{
		// No duplicate check: attaching twice lists the process twice.
		mProcessList.Add(process);
		process.Attached = true;
		process.ParentManager = this;
		process.IsPaused = mIsPause;
	}

	/// <summary>
	/// 登録されているプロセスが あるか
	/// </summary>
	/// <returns>有無</returns>
	public bool HasProcesses() {
		return mProcessList.Count > 0;
	}

	/// <summary>
	/// プロセスの登録を解除する
	/// </summary>
	/// <param name="process">プロセス</param>
	private void Detach(Process process)
	{
		mProcessList.Remove(process);
		process.Attached = false;
		process.ParentManager = null;
	}
}
