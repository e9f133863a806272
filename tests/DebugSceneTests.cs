// The debug scenes: their roots start on the asset setting "ActionPartLoadSetting"
// (resources/ActionPartLoadSetting.json), then load the action tables.
using Prirerex;
using ValriNex;
using Xunit;

public class DebugSceneTests : GameTest
{
	// TitleUITest's scene root, with the children its Start looks up, as the engine's scene load makes it.
	[Fact]
	public void ADebugSceneRootStartsOnItsLoadSettingAndLoadsTheTables()
	{
		ActionTableUtil.Clear();
		SceneRoot<Test.TitleUITest>("TitleUITest", "_Test", "DialogParent:Prirerex.DialogParent");
		UnityEngine.PlayerLoop.Frame();
		Assert.True(AssetResource.isInitialized);
		Assert.Equal(MappingType.Resources, AssetResource.setting.mappingType);
		Assert.True(RunUntil(() => ActionTableUtil.isInitialized, 30));
		NoErrors();
	}
}
