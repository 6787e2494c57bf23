/*
 * A tree node with id, parent, type ids and an optional reference to another node.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Operator.Infrastructure.Dto
{
    public class NodeDtoBase
    {
        /// <summary>
        /// Children starts as an empty list, so a new node can take children at once.
        /// </summary>
        public NodeDtoBase() => Children = new List<NodeDtoBase>();

        public bool IsLeaf { get; set; }
        public ICollection<NodeDtoBase> Children { get; set; }

        public long Id { get; set; }
        public long ParentId { get; set; }
        public string Name { get; set; }
        public long IdType { get; set; }
        public long IdRefType { get; set; }
        [DefaultValue(0)]
        public long ReferenceId { get; set; }

        /// <summary>
        /// Falls back to Id when ReferenceId is 0: Id 5 with ReferenceId 0 gives 5, and ReferenceId
        /// 9 gives 9.
        /// </summary>
        public long UnderlyingMeterId => ReferenceId == 0
            ? Id
            : ReferenceId;
    }
}
