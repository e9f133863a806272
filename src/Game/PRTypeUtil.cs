/*
 * Converts between page types and the pair of group number (1–6) and normal/evolution flag.
 * TypeToGroup and GroupEvolutionToType are inverses for the twelve work page types. Chaining them
 * switches a page between its variants, for example WorkPage3Evolution → 3 → WorkPage3Normal.
 */
namespace Game
{
/// <summary>
/// PRPageTypeの変換静的ユーティリティー
/// </summary>
public static class PRTypeUtil {
	public static int TypeToGroup( PRPageType type ) {
		switch( type ) {
		case PRPageType.WorkPage1Normal:
		case PRPageType.WorkPage1Evolution:
			return 1;
		case PRPageType.WorkPage2Normal:
		case PRPageType.WorkPage2Evolution:
			return 2;
		case PRPageType.WorkPage3Normal:
		case PRPageType.WorkPage3Evolution:
			return 3;
		case PRPageType.WorkPage4Normal:
		case PRPageType.WorkPage4Evolution:
			return 4;
		case PRPageType.WorkPage5Normal:
		case PRPageType.WorkPage5Evolution:
			return 5;
		case PRPageType.WorkPage6Normal:
		case PRPageType.WorkPage6Evolution:
			return 6;
		}
		// Any type outside the twelve work pages is logged and maps to group 0.
		Prirerex.Log.Warning("不明なタイプ type:{0}", type);
		return 0;
	}

	public static PRPageType GroupEvolutionToType( int group, bool evolution ) {
		if( evolution ) {
			switch( group ) {
			case 1:
				return PRPageType.WorkPage1Evolution;
			case 2:
				return PRPageType.WorkPage2Evolution;
			case 3:
				return PRPageType.WorkPage3Evolution;
			case 4:
				return PRPageType.WorkPage4Evolution;
			case 5:
				return PRPageType.WorkPage5Evolution;
			case 6:
				return PRPageType.WorkPage6Evolution;
			default:
				// A group outside 1–6 logs an error and falls back to group 1 of the requested
				// variant, here the evolution page.
				Prirerex.Log.Error();
				return PRPageType.WorkPage1Evolution;
			}
		}
		else {
			switch( group ) {
			case 1:
				return PRPageType.WorkPage1Normal;
			case 2:
				return PRPageType.WorkPage2Normal;
			case 3:
				return PRPageType.WorkPage3Normal;
			case 4:
				return PRPageType.WorkPage4Normal;
			case 5:
				return PRPageType.WorkPage5Normal;
			case 6:
				return PRPageType.WorkPage6Normal;
			}
		}
		// Reached only by an unmatched group in the normal branch.
		Prirerex.Log.Error();
		return PRPageType.WorkPage1Normal;
	}

	public static bool IsEvolutionType( PRPageType type ) {
		switch( type ) {
		case PRPageType.WorkPage1Evolution:
		case PRPageType.WorkPage2Evolution:
		case PRPageType.WorkPage3Evolution:
		case PRPageType.WorkPage4Evolution:
		case PRPageType.WorkPage5Evolution:
		case PRPageType.WorkPage6Evolution:
			return true;
		}
		return false;
	}
}

} // Game
