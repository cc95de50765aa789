/*
 * A lazily created, shared list of SingleStageScore entries. Because it is itself a List, callers
 * fill it directly, and ResetAllData empties it.
 */
using System.Collections.Generic;

/// <summary>
/// 公會 排行榜 列表
/// </summary>
	public class UnionSingleStageScoreList:List<SingleStageScore>{

		private static UnionSingleStageScoreList _instance;

		public UnionSingleStageScoreList(){
		
		}

		public static UnionSingleStageScoreList Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new UnionSingleStageScoreList();
				}
				return _instance;
			}
		}

		public void ResetAllData(){
			this.Clear ();
		}




	}
