/*
 * Saves server data to JSON text files in dataDir and loads it back, so the action part can run
 * from local files instead of fetching them. Save writes six files: the quest row and quest end
 * data passed in, plus event reward, prayer, memory piece and event list data read from WebAPI and
 * GeneDB. Load reads the same six files and puts them back into those places and into this class's
 * two static fields. The files must already exist, for example from an earlier Save, before Load
 * can fill anything.
 */
using System.Collections.Generic;
using Prirerex;

namespace Test
{
	/**
	 * ゲームの練習ステージのデータは
	 * 通信でとってくると重いので
	 * 力技で作ったデータで動くことにしてた
	 * けど、データ作るの大変で、とってくる方が簡単だから
	 * 起動時にサーバーからもらってきて動く
	 * それのをデータに保存する
	 * その保存したデータを読み込んで動く
	 */
	public static class ActionPartDataMakerDummyData
	{
		//-------------------------------------------------------------
		//
		//	デフォルトディレクトリ
		//
		//-------------------------------------------------------------
		public static string dataDir {
			// Rebuilt on every access from Application.dataPath, which in the Unity editor is the
			// project's Assets folder. The trailing slash lets callers append a bare file name.
			get { return UnityEngine.Application.dataPath + "/ExportResources/Table/ActionPart/"; }
		}
		
		//-------------------------------------------------------------
		//
		//	ファイルを読み書きする
		//
		//-------------------------------------------------------------
		static public bool WriteTextFile( string path, string text )
		{
			// Any exception, such as a missing directory or a locked file, is caught and returned
			// as false. StreamWriter(path) overwrites a file that already exists.
			try {
				using( System.IO.StreamWriter stream = new System.IO.StreamWriter( path ) ) {
					stream.Write( text );
					stream.Close();
				}
				return true;
			} catch( System.Exception ) {
				return false;
			}
		}
		
		static public string ReadTextFile( string path )
		{
			// Returns null instead of throwing when the file is missing or can't be read, and Load
			// passes that null on to JsonUtil.
			try {
				using( System.IO.StreamReader stream = new System.IO.StreamReader( path ) ) {
					return stream.ReadToEnd();
				}
			} catch( System.Exception ) {
				return null;
			}
		}

		/// <summary>
		/// Filled by Load; these stay null until Load has run.
		/// </summary>
		public static MasterQuestData.RowData currentQuestRowData;
		public static WebAPIResponse.QuestEndData questEndData;

		//===================================================================
		//
		//	ロード
		//
		//===================================================================
		static public void Load()
		{
			// Every file is read and parsed before anything is assigned. The file names here must
			// match the ones Save writes.
			MasterQuestData.RowData _quest =
				JsonUtil.ToObject<MasterQuestData.RowData>( ReadTextFile( dataDir + "MasterQuestDataRowData.json.txt" ), true );
			WebAPIResponse.EventRewardListData _event_reward =
				JsonUtil.ToObject<WebAPIResponse.EventRewardListData>( ReadTextFile( dataDir + "EventRewardListData.json.txt" ), true );
			List<WebAPIData.MasterPrayerList> _prayer_list =
				JsonUtil.ToObject<List<WebAPIData.MasterPrayerList>>( ReadTextFile( dataDir + "MasterPrayerTable.json.txt" ), true );
			WebAPIResponse.MasterMemoryPieceData _memory_data =
				JsonUtil.ToObject<WebAPIResponse.MasterMemoryPieceData>( ReadTextFile( dataDir + "MasterMemoryPieceData.json.txt" ), true );
			WebAPIResponse.EventListData _event_list =
				JsonUtil.ToObject<WebAPIResponse.EventListData>( ReadTextFile( dataDir + "EventListData.json.txt" ), true );
			WebAPIResponse.QuestEndData _end =
				JsonUtil.ToObject<WebAPIResponse.QuestEndData>( ReadTextFile( dataDir + "QuestEndData.json.txt" ), true);

			currentQuestRowData = _quest;
			WebAPI._EventRewardListData = _event_reward;
			// The prayer list goes through GeneDB.MasterPrayer.Initialize rather than a plain
			// assignment; Save reads it back from GeneDB.MasterPrayer.table.
			GeneDB.MasterPrayer.Initialize( _prayer_list );
			WebAPI._MasterMemoryPieceData = _memory_data;
			WebAPI._EventListData = _event_list;
			questEndData = _end;
		}

		//===================================================================
		//
		//	セーブ
		//
		//===================================================================
		static public void Save( MasterQuestData.RowData current_quest, WebAPIResponse.QuestEndData quest_end_data )
		{
			// Only the quest row and quest end data come from the arguments. The other four files
			// come from the current WebAPI and GeneDB state, so that state must already hold the
			// server data when Save is called.
			WriteTextFile( dataDir + "MasterQuestDataRowData.json.txt", JsonUtil.ToJson( current_quest, true, true ) );
			WriteTextFile( dataDir + "EventRewardListData.json.txt", JsonUtil.ToJson( WebAPI._EventRewardListData, true, true ) );
			WriteTextFile( dataDir + "MasterPrayerTable.json.txt", JsonUtil.ToJson( GeneDB.MasterPrayer.table, true, true ) );
			WriteTextFile( dataDir + "MasterMemoryPieceData.json.txt", JsonUtil.ToJson( WebAPI._MasterMemoryPieceData, true, true ) );
			WriteTextFile( dataDir + "EventListData.json.txt", JsonUtil.ToJson( WebAPI._EventListData, true, true ) );
			WriteTextFile( dataDir + "QuestEndData.json.txt", JsonUtil.ToJson( quest_end_data, true, true ) );
		}


	}
}
