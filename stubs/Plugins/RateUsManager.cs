// Stand-in for AppAdvisory's VSRATE rate-us asset: prints that the rate-us dialog was asked for.
namespace AppAdvisory.VSRATE
{
    public class RateUsManager
    {
        public static void ShowRateUsMessage()
        {
            System.Console.WriteLine("Rate-us dialog asked for");
        }
    }
}
