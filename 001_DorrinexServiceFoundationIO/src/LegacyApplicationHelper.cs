namespace Dorrinex.ServiceFoundation.LegacyApplicationHelper
{
}
