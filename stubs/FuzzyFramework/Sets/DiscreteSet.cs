// Replacement for FuzzyFramework, which no registry serves: the members OntologyIntegration and AWQuery call.
using System.Collections.Generic;
using FuzzyFramework.Members;

namespace FuzzyFramework.Sets
{
    /// <summary>
    /// A fuzzy set of discrete members, each with its degree of membership.
    /// </summary>
    public class DiscreteSet : FuzzyRelation
    {
        private Dictionary<decimal, double> _members = new Dictionary<decimal, double>();

        /// <summary>
        /// Adds the member with the given degree.
        /// </summary>
        public void AddMember(IMember member, double degree)
        {
            _members[member.Value] = degree;
        }

        /// <summary>
        /// The member's degree of membership; 0 for a non-member.
        /// </summary>
        public double IsMember(IMember member)
        {
            double degree;
            _members.TryGetValue(member.Value, out degree);
            return degree;
        }
    }
}
