/*
 * UnitStageLeaderBoard is itself a list of CardLeaderBoard rows, adding stage, rank, length and
 * three rank textures.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitStageLeaderBoard : List<CardLeaderBoard>{
	public int stage;
	public int myRank;
	public int length;
	public Texture RankOne;
	public Texture RankTwo;
	public Texture RankThree;
}
public class CardLeaderBoard{
	public uint CardID;
	public string FBNo;
	public string NickName;
	public uint HighestScore;
}
