using System;
using Game;

namespace Test
{
	/// <summary>
	/// Data of the story scene viewer: prayers are read from the local test tables, not from the
	/// server.
	/// </summary>
	public class SkitViewerData
	{
		/// <summary>
		/// Loads the test tables; end runs once they are ready.
		/// </summary>
		public void Initialize( Action end )
		{
			TestTableUtil.Initialize( end );
		}

		public PRPrayerInfo GetPrayerInfo( int master_prayer_id, int evolution )
		{
			return new PRPrayerInfo( GetMasterPrayerList( master_prayer_id ), evolution );
		}

		public WebAPIData.MasterPrayerList GetMasterPrayerList( int master_prayer_id )
		{
			return TestDefMasterPrayer.ByPrayerID( master_prayer_id );
		}
	}
}
