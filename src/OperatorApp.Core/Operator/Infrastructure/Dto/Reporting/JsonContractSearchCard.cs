/*
 * A contract search card with dates, number, group, type, an outdated flag, and its subjects with
 * their roles.
 */
namespace Operator.Infrastructure.Dto.Reporting
{
    using System;
    using System.Collections.Generic;

    public class JsonContractSearchCard
    {
        /// <summary>
        /// All setters are private and no constructor takes values, so only a serializer or
        /// reflection fills these.
        /// </summary>
        public long Id { get; private set; }

        public DateTime BeginDate { get; private set; }

        public DateTime EndDate { get; private set; }

        public DateTime DateOfConclusion { get; private set; }

        public string Number { get; private set; }

        public string GroupName { get; private set; }

        public bool IsOutdated { get; private set; }

        public string TypeName { get; private set; }
        
        public IEnumerable<JsonContractCardSubject> Subjects { get; private set; }
    }
    
    public class JsonContractCardSubject
    {
        /// <summary>
        /// The internal constructor keeps other assemblies from creating subjects directly.
        /// </summary>
        internal JsonContractCardSubject() {}

        public string RoleName { get; set; }
        public string SubjectName { get; set; }
    }
}
