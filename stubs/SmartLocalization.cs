// Stand-in for the Smart Localization package, which no registry here serves: the scripts only
// name its namespaces, so they are declared, empty.
namespace SmartLocalization.Concrete { }
