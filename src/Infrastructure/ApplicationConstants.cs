namespace Sollavo.IntelliForms.Infrastructure
{
    public static class ApplicationConstants
    {
        public const int ProductYear = 2026;

        /// <summary>
        /// The first year whose forms are still served; every year up to ProductYear has masters.
        /// </summary>
        public const int FirstFormYear = 2022;

        public const string ProductIdWithYear = "IntelliForms2026";
    }
}
