using UnityEngine;
using System.IO;

/// <summary>
/// The options, one record a game mode and the unlocked opponents of each mode, kept in one
/// file under GameData.GetDocumentPath().
/// </summary>
public class SaveData
{
	private const string FileName = "savedata.dat";
	private const int ModeNum = 2;
	private const int LockedNum = 3;

	private static SaveData mInstance;

	public OptionData Option = new OptionData();
	public RecordData[] Records = { new RecordData(), new RecordData() };
	private bool[,] mUnlocked = new bool[ModeNum, LockedNum];

	/// <summary>
	/// Loaded from the save file on first use.
	/// </summary>
	public static SaveData Instance
	{
		get
		{
			if (mInstance == null)
			{
				Load();
			}
			return mInstance;
		}
	}

	/// <summary>
	/// Reads the save file again; without one, the defaults.
	/// </summary>
	public static void Load()
	{
		SaveData data = new SaveData();
		string path = GameData.GetDocumentPath() + FileName;
		if (File.Exists(path))
		{
			using (BinaryReader r = new BinaryReader(File.OpenRead(path)))
			{
				data.Option.Load(r);
				foreach (RecordData record in data.Records)
				{
					record.Load(r);
				}
				for (int mode = 0; mode < ModeNum; mode++)
				{
					for (int i = 0; i < LockedNum; i++)
					{
						data.mUnlocked[mode, i] = r.ReadBoolean();
					}
				}
			}
		}
		else
		{
			data.Option.Initialize();
			foreach (RecordData record in data.Records)
			{
				record.Initialize();
			}
		}
		mInstance = data;
	}

	public void Save()
	{
		string dir = GameData.GetDocumentPath();
		Directory.CreateDirectory(dir);
		using (BinaryWriter w = new BinaryWriter(File.Create(dir + FileName)))
		{
			Option.Save(w);
			foreach (RecordData record in Records)
			{
				record.Save(w);
			}
			foreach (bool unlocked in mUnlocked)
			{
				w.Write(unlocked);
			}
		}
	}

	public bool GetIsUnlockedEnemy(GameMode mode, LockedEnemy enemy)
	{
		return mUnlocked[(int)mode, (int)enemy];
	}

	/// <summary>
	/// Unlocks the opponent for the mode now played.
	/// </summary>
	public void SetUnlockedEnemy(LockedEnemy enemy)
	{
		mUnlocked[GameData.isNineball ? 0 : 1, (int)enemy] = true;
	}
}
