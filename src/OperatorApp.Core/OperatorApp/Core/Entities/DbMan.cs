/*
 * Entity with its own DbManId, a separate ManId, a name and a DbTask list.
 */
using System.Collections.Generic;

namespace OperatorApp.Core.Entities
{
    public class DbMan
    {
        public int DbManId { get; set; }
        public int ManId { get; set; }
        public string Name { get; set; }

        public IList<DbTask> Tasks { get; set; }
    }
}
