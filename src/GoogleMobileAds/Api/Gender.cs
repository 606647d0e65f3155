/*
 * Lists the gender values Unknown, Male and Female, in that order.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
}
