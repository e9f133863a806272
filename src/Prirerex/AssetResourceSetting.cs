using System;
using System.Collections.Generic;



namespace Prirerex
{
public class AssetResourceSetting {
	public class SettingParam {
		public LoadSettingParam                         loadSetting;
	}
	public class LoadSettingParam {
		public MappingParam                             unityEditor;
		public MappingParam                             android;
		public MappingParam                             iphone;
		public MappingParam                             standaloneWindows;
		public MappingParam                             webPlayer;
	}

	public class MappingParam {
		public string mapping = string.Empty;
		public string assetBundleDirectoryURL = "file:///${CurrentDir}/AssetBundle/${Platform}";
		public string unityFileDirectory = "${CurrentDir}/Assets/ExportResources";
		public string httpFileDirectoryURL = "file:///${CurrentDir}/HttpFile/";
	}

	private MappingParam mappingParam;

	public AssetResourceSetting() {
	}

	public void LoadMappingParam(MappingParam param) {
	    this.mappingParam = param;
	}

    public void LoadResourceFile(string filepath) {
        string text = Util.ResourceLoadString(filepath);

        SettingParam loadParam = JsonUtil.ToObject<SettingParam>(text, true);
        mappingParam = GetCurrentPlatformMapping(loadParam.loadSetting);
    }

    public string assetBundleDirectoryURL { get {
        string value = mappingParam.assetBundleDirectoryURL;
        return Util.RemoveSlashTail(ReplaceVariable(value)); }
    }
    public string unityFileDirectory { get {
        string value = mappingParam.unityFileDirectory;
        return Util.RemoveSlashTail(ReplaceVariable(value)); }
    }
    public string httpFileDirectoryURL { get {
        string value = mappingParam.httpFileDirectoryURL;
        return Util.RemoveSlashTail(ReplaceVariable(value)); }
    }
    public MappingType mappingType { get {
	    switch (mappingParam.mapping.ToLower()) {
	        case "assetbundle": return MappingType.AssetBundle;
	        case "resources":   return MappingType.Resources;
	        case "unityfile":   return MappingType.UnityFile;
	        default: break;
	    }
	    Log.Error("UnknownType \"mapping\"指定が異常 {0}", mappingParam.mapping);
	    return MappingType.AssetBundle;
    } }

    public string mappingPath { get {
	    switch (mappingType) {
	    case MappingType.AssetBundle : return "/AssetBundle/";
	    case MappingType.Resources   : return "/Resources/";
	    case MappingType.UnityFile   : return "/UnityFile/";
	    default: break;
	    }
	    Log.Error("UnknownType type:{0}", mappingType);
	    return string.Empty;
    } }

    string ReplaceVariable(string str) {
        Dictionary<string,string> map = new Dictionary<string, string>();
        map["CurrentDir"]   = GetCurrentDirectory();
        map["DataPath"]     = UnityEngine.Application.dataPath;
        map["Platform"]     = GetTargetPlatformName();
        return Util.ReplaceMapString(str, map, false);
    }

	MappingParam GetCurrentPlatformMapping(LoadSettingParam setting) {
		if (setting == null) { return null; }
		return setting.android;
	}

	public string GetTargetPlatformName() {
	#if UNITY_EDITOR
	    var currentTarget = UnityEditor.EditorUserBuildSettings.activeBuildTarget;
	    return UnityEditor.BuildPipeline.GetBuildTargetName(currentTarget);
	#else
	    //実機で動く場合はすでに実機のアセットバンドルなのでどれでもいい
	    return "Android";
	#endif
	}

	string GetCurrentDirectory() {
	    return System.IO.Directory.GetCurrentDirectory().Replace('\\', '/');
	}

	public static AssetResourceSetting MakeFromResourceFile(string path) {
		AssetResourceSetting setting = new AssetResourceSetting();
		setting.LoadResourceFile(path);
		return setting;
	}

	public static AssetResourceSetting MakeFromMappingParam(MappingParam param) {
		AssetResourceSetting setting = new AssetResourceSetting();
		setting.LoadMappingParam(param);
		return setting;
	}
}
}
