// Stand-in for the SponsorPay ad network wrapper: there is no SponsorPay SDK here (see UnsupportedAdService).
using TrollsModel;

public class SponsorPayAdService : UnsupportedAdService
{
  public override ConfigurationData.AdNetwork AdNetwork { get { return ConfigurationData.AdNetwork.SponsorPay; } }
}
