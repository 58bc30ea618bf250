/*
 * Holds one filter condition as three plain strings, Field, Sign and Rhs, with no checks.
 */
namespace XLRViewer
{
    internal class Filter
    {
        public Filter()
        {

        }

        public string Field { get; set; }

        public string Sign { get; set; }

        public string Rhs { get; set; }
    }
}
