/*
 * The Login button initializes Root, puts the debug Web API in web mode and logs in. It then
 * requests the album prayer list with arguments 0 and 1000, and once every request has ended it
 * loads the album list into a new PRRelationData.
 */
using UnityEngine;

namespace Test.PR
{
public class UIConnectionTest : TestCmp<PRPrayerRelationUITest>
{
  public override void MainStart()
  {
    m.debugGUI.AddLabel("ConnectionTest");

    m.debugGUI.AddButton("Login", () =>
    {
      Root.Initialize();
      _Debug.DebugWebAPI.SetWebMode(true);

      _Debug.DebugWebAPI.Login(() =>
      {
        var api = new WebAPI();
        api.AlbumPrayerList(0, 1000);

        api.RequestAllEnd(() =>
        {
          RequestEnd();
        });
      });
    });
  }

  private void RequestEnd()
  {
    var data = new Game.PRRelationData();
    // Reads the static result that the album request filled in; the built data is not kept.
    data.SetPrayerDataFromAlbumList(WebAPI._AlbumPrayerListData.album_list);
  }

}
}
