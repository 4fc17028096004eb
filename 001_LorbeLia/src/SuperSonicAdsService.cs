// Stand-in for the SuperSonic ad network wrapper: there is no SuperSonic SDK here (see UnsupportedAdService).
using TrollsModel;

public class SuperSonicAdsService : UnsupportedAdService
{
  public override ConfigurationData.AdNetwork AdNetwork { get { return ConfigurationData.AdNetwork.SuperSonicAds; } }
}
