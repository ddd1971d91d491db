// HelpAction.cs imports this namespace; it holds no types yet. Declaring it here lets
// the framework compile that using.
namespace PrivaLia.AppUICommon.PrivaLiaSkins
{
}
