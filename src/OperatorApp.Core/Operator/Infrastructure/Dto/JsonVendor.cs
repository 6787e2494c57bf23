/*
 * Adds the vendor's URL to an id and name inherited from the autocomplete result.
 */
namespace Operator.Infrastructure.Dto
{
    public class JsonVendor : AutoCompleteSearchResult
    {
        /// <summary>
        /// Url производителя
        /// </summary>
        public string Url { get; set; }
    }
}
