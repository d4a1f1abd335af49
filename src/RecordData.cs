/*
 * Persists the options and the play records through BinaryWriter and BinaryReader, and each Load
 * must read fields in the same order and types as its Save. OptionData writes five booleans of one
 * byte each. RecordData writes two Int32 values, then one Int16 per enemy for wins and then for
 * losses, 8 + 4 × MaxEnemy bytes in all.
 */
using UnityEngine;
using System.IO;

public class OptionData
{
	public bool drawLine;
	public bool drawPower;
	public bool drawGuid;
	public bool useBgm;
	public bool useSe;
	
	/// <summary>
	/// A fresh option set turns every option on.
	/// </summary>
	public void Initialize()
	{
		drawLine = true;
		drawPower = true;
		drawGuid = true;
		useBgm = true;
		useSe = true;
	}
	
	public void Save( BinaryWriter w )
	{
		w.Write( drawLine );
		w.Write( drawPower );
		w.Write( drawGuid );
		w.Write( useBgm );
		w.Write( useSe );
	}
	
	public void Load( BinaryReader r )
	{
		drawLine = r.ReadBoolean();
		drawPower = r.ReadBoolean();
		drawGuid = r.ReadBoolean();
		useBgm = r.ReadBoolean();
		useSe = r.ReadBoolean();
	}
}

public class RecordData
{
	public int highScore;
	public int playCount;
	
	public short[] winCounts;
	public short[] loseCounts;
	
	/// <summary>
	/// Both arrays take their length from NpcData.MaxEnemy, and Save and Load use exactly that many
	/// entries, so a change to MaxEnemy shifts the layout that older saved data expects.
	/// </summary>
	public RecordData()
	{
		winCounts = new short[NpcData.MaxEnemy];
		loseCounts = new short[NpcData.MaxEnemy];
	}
	
	public void Initialize()
	{
		highScore = 0;
		playCount = 0;
		for( int i = 0; i < winCounts.Length; i++ )
		{
			winCounts[i] = 0;
		}
		for( int i = 0; i < loseCounts.Length; i++ )
		{
			loseCounts[i] = 0;
		}
	}
	
	public void Save( BinaryWriter w )
	{
		w.Write( highScore );
		w.Write( playCount );
		
		foreach( short count in winCounts )
		{
			w.Write( count );
		}
		
		foreach( short count in loseCounts )
		{
			w.Write( count );
		}
	}
	
	/// <summary>
	/// Reads the exact byte layout that Save wrote; data that is too short makes the reader throw
	/// partway through.
	/// </summary>
	public void Load( BinaryReader r )
	{
		highScore = r.ReadInt32();
		playCount = r.ReadInt32();
		
		for( int i = 0; i < winCounts.Length; i++ )
		{
			winCounts[i] = r.ReadInt16();
		}
		for( int i = 0; i < loseCounts.Length; i++ )
		{
			loseCounts[i] = r.ReadInt16();
		}
	}
}
