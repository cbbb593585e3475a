// Stands in for the localization plug-in: two scripts import its namespace and use nothing of it.
namespace SmartLocalization
{
}
