/*
 * Rating request options, sent to the server by their member names.
 */
namespace AstroLords.Profile
{
    public enum RatingFilter
    {
        ME
    }

    public enum RatingField
    {
        OVERALL
    }
}
