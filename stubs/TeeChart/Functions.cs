// Stands in for the Steema TeeChart chart library: its Functions namespace, which the program only imports.
namespace Steema.TeeChart.Functions
{
    // A namespace exists only while it holds a type; nothing in the program uses one.
    internal static class Placeholder
    {
    }
}
