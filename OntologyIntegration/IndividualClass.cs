using System;
using System.Collections.Generic;
using System.Reflection;

namespace OntologyIntegration
{
    /// <summary>
    /// A .NET class marked with IndividualAttribute, as the ontology sees it.
    /// </summary>
    public class IndividualClass
    {
        internal IndividualClass(Type type)
        {
            FullClassName = type.FullName;
            FullClassNames = new List<string>();
            // Walks base types up to, but not including, System.Object; for B : A, the list is B,
            // A. Interfaces are not listed.
            for (Type t = type; t != typeof(Object); t = t.BaseType)
                FullClassNames.Add(t.FullName);

            // The type must carry IndividualAttribute; otherwise the cast gives null and this
            // throws.
            StoreInOntology = ((IndividualAttribute)Attribute.GetCustomAttribute(type, typeof(IndividualAttribute))).StoreInOntology;

            IndividualPropertyMembers = new List<MemberInfo>();
            // Inherited private members are not returned by GetMembers, so their attributes are
            // not seen.
            foreach (MemberInfo member in type.GetMembers(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                if (member.IsDefined(typeof(IndividualPropertyAttribute), true))
                    IndividualPropertyMembers.Add(member);
                // If several members carry the attribute, the last one enumerated wins, and
                // GetMembers guarantees no order.
                if (member.IsDefined(typeof(IndividualNameAttribute), true))
                    IndividualNameMember = member;
            }
        }

        /// <summary>
        /// The full name of the class.
        /// </summary>
        public string FullClassName { get; private set; }

        /// <summary>
        /// The full names of the class and its base classes, System.Object left out.
        /// </summary>
        public List<string> FullClassNames { get; private set; }

        /// <summary>
        /// Whether the individuals of the class are written into the ontology.
        /// </summary>
        public bool StoreInOntology { get; private set; }

        /// <summary>
        /// The fields and properties marked with IndividualPropertyAttribute.
        /// </summary>
        public List<MemberInfo> IndividualPropertyMembers { get; private set; }

        /// <summary>
        /// The field or property marked with IndividualNameAttribute.
        /// </summary>
        public MemberInfo IndividualNameMember { get; private set; }
    }
}
