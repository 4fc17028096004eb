// Stand-in for the Chartboost ad network wrapper: there is no Chartboost SDK here (see UnsupportedAdService).
using TrollsModel;

public class ChartboostAdService : UnsupportedAdService
{
  public override ConfigurationData.AdNetwork AdNetwork { get { return ConfigurationData.AdNetwork.Chartboost; } }
}
