namespace ValriNex {
	/// <summary>
	/// Race. The value is the prayer group number; Plains and Mountain are other names of Grass
	/// and HighMountain.
	/// </summary>
	public enum RaceType {
		Grass = 1,
		Plains = Grass,
		Forest = 2,
		Valley = 3,
		Island = 4,
		HighMountain = 5,
		Mountain = HighMountain,
		Cave = 6,
		Enemy = 7,
		Ryugu = 8,
		Shirushi = 10,
	}
}
