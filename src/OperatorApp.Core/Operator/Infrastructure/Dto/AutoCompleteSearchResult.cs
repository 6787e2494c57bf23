/*
 * Pairs a numeric id with a display name; JsonVendor extends it.
 */
namespace Operator.Infrastructure.Dto
{
    public class AutoCompleteSearchResult
    {
        public long Id { get; set; }

        public string Name { get; set; }
    }
}
