using System.Collections.Generic;

/// <summary>
/// Game Center ids by key: the leaderboard of the highest level and the achievements for levels 3, 5, 8, 12 and 18.
/// </summary>
public class Config : Dictionary<string, string> {
	
	public static readonly Config Instance = new Config {
		{"GC_HI_LEVEL", "hi_level"},
		{"GCA_1", "level_3"},
		{"GCA_2", "level_5"},
		{"GCA_3", "level_8"},
		{"GCA_4", "level_12"},
		{"GCA_5", "level_18"}
	};
}
