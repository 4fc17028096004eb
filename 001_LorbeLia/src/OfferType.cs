/// <summary>
/// The kinds of offer the offer service shows.
/// </summary>
public enum OfferType
{
	ShopSpecial,
	Facebook,
	FacebookLike,
	AskForReview
}
