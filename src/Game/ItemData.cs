namespace WebAPIRequest
{
	/// <summary>
	/// Data of the item shop's articles: the category flags of charge_article_type (an article
	/// may hold several).
	/// </summary>
	public class ItemData
	{
		public enum ChargeArticleType
		{
			CATEGORY_DOKURO_GOLD = 1,
			CATEGORY_WARRIOR = 2,
			CATEGORY_PRAYER = 4,
			CATEGORY_PREGNANT = 8,
			CATEGORY_PARTY = 16,
			CATEGORY_ALLCHARGE = 32,
		}
	}
}
