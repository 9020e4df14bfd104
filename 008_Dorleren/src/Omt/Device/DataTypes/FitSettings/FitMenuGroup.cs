/*
 * Models a settings menu as a tree in which each group holds an index, nested groups and leaf
 * fields. HasApplicability asks whether any field in a subtree matches a configuration. GetMenu
 * returns a copy of the subtree pruned to the fields that configuration shows.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Device.DataTypes.FitSettings
{
    [DataContract]
    public class FitMenuGroup
    {
        [DataMember( Order = 0, Name = "Index" )]
        private readonly int m_index;

        [DataMember( Order = 1, Name = "ChildGroups" )]
        private readonly IList<FitMenuGroup> m_childGroups;

        [DataMember( Order = 2, Name = "ChildFields" )]
        private readonly IList<FitMenuField> m_childFields;

        public int Index
        {
            get { return m_index; }
        }
        public IReadOnlyList<FitMenuGroup> ChildGroups
        {
            // Wraps the stored list in a new read-only view on every call; changes to the list
            // passed to the constructor still show through.
            get { return new ReadOnlyCollection<FitMenuGroup>( m_childGroups ); }
        }
        public IReadOnlyList<FitMenuField> ChildFields
        {
            get { return new ReadOnlyCollection<FitMenuField>( m_childFields ); }
        }

        public FitMenuGroup( int index, IList<FitMenuGroup> menuGroups, IList<FitMenuField> menuFields )
        {
            m_index = index;
            // Null child lists become empty lists, so the getters and the recursion below never
            // see null.
            m_childGroups = menuGroups ?? new List<FitMenuGroup>();
            m_childFields = menuFields ?? new List<FitMenuField>();
        }

        public bool HasApplicability( FitSettingApplicability applicability )
        {
            return ChildFields.Any( x => x.Applicability.HasFlag( applicability ) )
                || ChildGroups.Any( x => x.HasApplicability( applicability ) );
        }

        public FitMenuGroup GetMenu( FitSettingApplicability config )
        {
            var subGroups = new List<FitMenuGroup>();
            foreach (var subGroup in ChildGroups)
            {
                var filteredGroup = subGroup.GetMenu(config);
                if (filteredGroup != null)
                    subGroups.Add(filteredGroup);
            }

            var fields = new List<FitMenuField>();
            foreach (var field in ChildFields)
            {
                // HasFlag is true only when every bit of config is set in the field's flags, so a
                // config with several bits keeps only fields that carry all of them.
                if (field.Applicability.HasFlag(config))
                    fields.Add(field);
            }

            // A group with no matching field anywhere below it returns null and is skipped by the
            // parent's loop, so even the root can return null.
            if (!fields.Any() && !subGroups.Any())
                return null;

            return new FitMenuGroup(Index, subGroups, fields);
        }
    }
}
