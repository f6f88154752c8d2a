// Stand-in for the GMap.NET map control library, which no package registry here serves.
// The code names only its namespace (a using directive), so the namespace alone stands in for it.
namespace GMap.NET
{
}
