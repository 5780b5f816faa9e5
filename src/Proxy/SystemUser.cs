#pragma warning disable CS1591

namespace LorvoZo.CRM2013.Plugin.RecycleBin.Proxy
{
	public partial class SystemUser : Microsoft.Xrm.Sdk.Entity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// The SDK's LINQ provider reads this attribute to map the property onto a relationship.
		/// The string here must stay identical to the one passed to GetRelatedEntities and
		/// SetRelatedEntities below. If the two drifted apart, queries written against the property
		/// and direct reads or writes of it would address different relationships, and the compiler
		/// would not notice.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_goalrollupquery_createdby")]
		public System.Collections.Generic.IEnumerable<GoalRollupQuery> lk_goalrollupquery_createdby
		{
			// DebuggerNonUserCode makes the debugger step over this accessor, like every other
			// accessor marked the same way. Stepping through calling code then does not stop
			// inside these one-line wrappers.
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				// Reads only what is already attached to this instance under the key built from
				// the schema name and a null role. No request goes to the server, so records that
				// were never retrieved with the user or assigned here are not seen.
				return this.GetRelatedEntities<GoalRollupQuery>("lk_goalrollupquery_createdby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				// Notifying before the write lets a listener see the collection as it was, and the
				// notification after the write reports the new state. Swapping the two calls would
				// give both listeners the post-write view.
				this.OnPropertyChanging("lk_goalrollupquery_createdby");
				// The role argument is null here, just as in the getter. The relationship key
				// includes the role, so a role passed in one accessor but not the other would make
				// the setter write an entry the getter never reads. A role is only needed when
				// both ends of a relationship are the same entity type, and no property in this
				// class has that shape.
				this.SetRelatedEntities<GoalRollupQuery>("lk_goalrollupquery_createdby", null, value);
				this.OnPropertyChanged("lk_goalrollupquery_createdby");
			}
		}

		/// <summary>
		/// This is a different key from lk_goalrollupquery_createdby. Entries assigned through one
		/// of these properties never show up through the other, even when both lists hold the same
		/// record.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_goalrollupquery_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<GoalRollupQuery> lk_goalrollupquery_createdonbehalfby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				// Worked case: after two GoalRollupQuery objects are assigned to this property,
				// the getter yields those two, typed as GoalRollupQuery.
				// lk_goalrollupquery_createdby is left exactly as it was, because it uses another
				// key.
				return this.GetRelatedEntities<GoalRollupQuery>("lk_goalrollupquery_createdonbehalfby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				// The listeners receive this same string as the property name. It must equal the
				// C# property name so that bound consumers refresh the right member; a mismatch
				// would notify about a property that does not exist.
				this.OnPropertyChanging("lk_goalrollupquery_createdonbehalfby");
				// Whatever is assigned takes the place of the collection stored for this key on
				// this instance; nothing is merged. To add one record, read the current entries,
				// append the new one and assign the combined sequence back.
				this.SetRelatedEntities<GoalRollupQuery>("lk_goalrollupquery_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_goalrollupquery_createdonbehalfby");
			}
		}

		/// <summary>
		/// GoalRollupQuery gets four properties: created by, created on behalf by, modified by and
		/// modified on behalf by. The same four-way set repeats for each ics_recyclebin type, for
		/// ImportEntityMapping and for ImportFile, while Import and ImportJob follow other layouts
		/// further down.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_goalrollupquery_modifiedby")]
		public System.Collections.Generic.IEnumerable<GoalRollupQuery> lk_goalrollupquery_modifiedby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<GoalRollupQuery>("lk_goalrollupquery_modifiedby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_goalrollupquery_modifiedby");
				this.SetRelatedEntities<GoalRollupQuery>("lk_goalrollupquery_modifiedby", null, value);
				this.OnPropertyChanged("lk_goalrollupquery_modifiedby");
			}
		}

		/// <summary>
		/// This completes the GoalRollupQuery set. Like the three before it, it depends only on its
		/// own schema-name string; nothing else in the accessors differs from one property to the
		/// next.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_goalrollupquery_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<GoalRollupQuery> lk_goalrollupquery_modifiedonbehalfby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<GoalRollupQuery>("lk_goalrollupquery_modifiedonbehalfby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_goalrollupquery_modifiedonbehalfby");
				this.SetRelatedEntities<GoalRollupQuery>("lk_goalrollupquery_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_goalrollupquery_modifiedonbehalfby");
			}
		}

		/// <summary>
		/// The ics_recyclebin block repeats the accessor shape with only the type and the schema
		/// names changed. Any change to how these accessors behave should be made in every block,
		/// so that all of them keep the same notification order and the same role.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ics_recyclebin_createdby")]
		public System.Collections.Generic.IEnumerable<ics_recyclebin> lk_ics_recyclebin_createdby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				// Retrieving the user on its own leaves this empty. Entries appear only when a
				// retrieve explicitly asks for this relationship or when code assigns them through
				// the setter.
				return this.GetRelatedEntities<ics_recyclebin>("lk_ics_recyclebin_createdby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_ics_recyclebin_createdby");
				// Assigning an empty sequence stores an empty collection under this key. That is
				// not the same as never assigning: once stored, the getter finds an entry and
				// yields zero records.
				this.SetRelatedEntities<ics_recyclebin>("lk_ics_recyclebin_createdby", null, value);
				this.OnPropertyChanged("lk_ics_recyclebin_createdby");
			}
		}

		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ics_recyclebin_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<ics_recyclebin> lk_ics_recyclebin_createdonbehalfby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<ics_recyclebin>("lk_ics_recyclebin_createdonbehalfby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_ics_recyclebin_createdonbehalfby");
				this.SetRelatedEntities<ics_recyclebin>("lk_ics_recyclebin_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_ics_recyclebin_createdonbehalfby");
			}
		}

		/// <summary>
		/// Modified-by relationships are separate keys from created-by ones. A record that was both
		/// created and modified by the same user appears in each collection only if it was placed
		/// in each.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ics_recyclebin_modifiedby")]
		public System.Collections.Generic.IEnumerable<ics_recyclebin> lk_ics_recyclebin_modifiedby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<ics_recyclebin>("lk_ics_recyclebin_modifiedby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_ics_recyclebin_modifiedby");
				this.SetRelatedEntities<ics_recyclebin>("lk_ics_recyclebin_modifiedby", null, value);
				this.OnPropertyChanged("lk_ics_recyclebin_modifiedby");
			}
		}

		/// <summary>
		/// This is the fourth and last ics_recyclebin relationship. The next blocks repeat the same
		/// pattern for ics_recyclebinentity, ics_recyclebinholding, ics_recyclebinjob and
		/// ics_recyclebinlog.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ics_recyclebin_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<ics_recyclebin> lk_ics_recyclebin_modifiedonbehalfby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<ics_recyclebin>("lk_ics_recyclebin_modifiedonbehalfby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_ics_recyclebin_modifiedonbehalfby");
				this.SetRelatedEntities<ics_recyclebin>("lk_ics_recyclebin_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_ics_recyclebin_modifiedonbehalfby");
			}
		}

		/// <summary>
		/// Schema names here follow lk_, then the entity name, then the column suffix.
		/// GetRelatedEntities matches the string exactly, so a typo still compiles and only shows
		/// up at run time as a relationship that maps to nothing.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ics_recyclebinentity_createdby")]
		public System.Collections.Generic.IEnumerable<ics_recyclebinentity> lk_ics_recyclebinentity_createdby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				// The generic argument sets the element type of the returned sequence. It matches
				// the type the property declares, so callers get ics_recyclebinentity objects
				// without casting.
				return this.GetRelatedEntities<ics_recyclebinentity>("lk_ics_recyclebinentity_createdby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_ics_recyclebinentity_createdby");
				this.SetRelatedEntities<ics_recyclebinentity>("lk_ics_recyclebinentity_createdby", null, value);
				this.OnPropertyChanged("lk_ics_recyclebinentity_createdby");
			}
		}

		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ics_recyclebinentity_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<ics_recyclebinentity> lk_ics_recyclebinentity_createdonbehalfby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				// The on-behalf-by variant for ics_recyclebinentity is its own key, separate from
				// the createdby entry above it.
				return this.GetRelatedEntities<ics_recyclebinentity>("lk_ics_recyclebinentity_createdonbehalfby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_ics_recyclebinentity_createdonbehalfby");
				this.SetRelatedEntities<ics_recyclebinentity>("lk_ics_recyclebinentity_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_ics_recyclebinentity_createdonbehalfby");
			}
		}

		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ics_recyclebinentity_modifiedby")]
		public System.Collections.Generic.IEnumerable<ics_recyclebinentity> lk_ics_recyclebinentity_modifiedby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<ics_recyclebinentity>("lk_ics_recyclebinentity_modifiedby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_ics_recyclebinentity_modifiedby");
				// Because the write comes between the two notifications, an exception thrown while
				// storing the collection happens after OnPropertyChanging has run but before
				// OnPropertyChanged runs.
				this.SetRelatedEntities<ics_recyclebinentity>("lk_ics_recyclebinentity_modifiedby", null, value);
				this.OnPropertyChanged("lk_ics_recyclebinentity_modifiedby");
			}
		}

		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ics_recyclebinentity_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<ics_recyclebinentity> lk_ics_recyclebinentity_modifiedonbehalfby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<ics_recyclebinentity>("lk_ics_recyclebinentity_modifiedonbehalfby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_ics_recyclebinentity_modifiedonbehalfby");
				this.SetRelatedEntities<ics_recyclebinentity>("lk_ics_recyclebinentity_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_ics_recyclebinentity_modifiedonbehalfby");
			}
		}

		/// <summary>
		/// The ics_recyclebinholding block repeats the four-way set. Its strings begin with
		/// lk_ics_recyclebinholding_ and must not be mixed up with the similarly named
		/// ics_recyclebin keys.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ics_recyclebinholding_createdby")]
		public System.Collections.Generic.IEnumerable<ics_recyclebinholding> lk_ics_recyclebinholding_createdby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<ics_recyclebinholding>("lk_ics_recyclebinholding_createdby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_ics_recyclebinholding_createdby");
				// The assigned sequence is stored under the holding relationship's key only. Other
				// properties of the same entity type are not touched.
				this.SetRelatedEntities<ics_recyclebinholding>("lk_ics_recyclebinholding_createdby", null, value);
				this.OnPropertyChanged("lk_ics_recyclebinholding_createdby");
			}
		}

		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ics_recyclebinholding_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<ics_recyclebinholding> lk_ics_recyclebinholding_createdonbehalfby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<ics_recyclebinholding>("lk_ics_recyclebinholding_createdonbehalfby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_ics_recyclebinholding_createdonbehalfby");
				this.SetRelatedEntities<ics_recyclebinholding>("lk_ics_recyclebinholding_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_ics_recyclebinholding_createdonbehalfby");
			}
		}

		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ics_recyclebinholding_modifiedby")]
		public System.Collections.Generic.IEnumerable<ics_recyclebinholding> lk_ics_recyclebinholding_modifiedby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				// This returns a read of the local collection. Enumerating it again after an
				// assignment reflects the new entries, not a snapshot taken earlier.
				return this.GetRelatedEntities<ics_recyclebinholding>("lk_ics_recyclebinholding_modifiedby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_ics_recyclebinholding_modifiedby");
				this.SetRelatedEntities<ics_recyclebinholding>("lk_ics_recyclebinholding_modifiedby", null, value);
				this.OnPropertyChanged("lk_ics_recyclebinholding_modifiedby");
			}
		}

		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ics_recyclebinholding_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<ics_recyclebinholding> lk_ics_recyclebinholding_modifiedonbehalfby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<ics_recyclebinholding>("lk_ics_recyclebinholding_modifiedonbehalfby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_ics_recyclebinholding_modifiedonbehalfby");
				this.SetRelatedEntities<ics_recyclebinholding>("lk_ics_recyclebinholding_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_ics_recyclebinholding_modifiedonbehalfby");
			}
		}

		/// <summary>
		/// The ics_recyclebinjob block follows the same four-way layout. Its entries belong to the
		/// job relationships only, even when the same records also appear elsewhere.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ics_recyclebinjob_createdby")]
		public System.Collections.Generic.IEnumerable<ics_recyclebinjob> lk_ics_recyclebinjob_createdby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<ics_recyclebinjob>("lk_ics_recyclebinjob_createdby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_ics_recyclebinjob_createdby");
				// Assignment replaces the job collection for this key in one step. Listeners see a
				// single changing/changed pair, however many records the sequence holds.
				this.SetRelatedEntities<ics_recyclebinjob>("lk_ics_recyclebinjob_createdby", null, value);
				this.OnPropertyChanged("lk_ics_recyclebinjob_createdby");
			}
		}

		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ics_recyclebinjob_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<ics_recyclebinjob> lk_ics_recyclebinjob_createdonbehalfby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<ics_recyclebinjob>("lk_ics_recyclebinjob_createdonbehalfby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_ics_recyclebinjob_createdonbehalfby");
				this.SetRelatedEntities<ics_recyclebinjob>("lk_ics_recyclebinjob_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_ics_recyclebinjob_createdonbehalfby");
			}
		}

		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ics_recyclebinjob_modifiedby")]
		public System.Collections.Generic.IEnumerable<ics_recyclebinjob> lk_ics_recyclebinjob_modifiedby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<ics_recyclebinjob>("lk_ics_recyclebinjob_modifiedby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_ics_recyclebinjob_modifiedby");
				this.SetRelatedEntities<ics_recyclebinjob>("lk_ics_recyclebinjob_modifiedby", null, value);
				this.OnPropertyChanged("lk_ics_recyclebinjob_modifiedby");
			}
		}

		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ics_recyclebinjob_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<ics_recyclebinjob> lk_ics_recyclebinjob_modifiedonbehalfby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<ics_recyclebinjob>("lk_ics_recyclebinjob_modifiedonbehalfby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_ics_recyclebinjob_modifiedonbehalfby");
				this.SetRelatedEntities<ics_recyclebinjob>("lk_ics_recyclebinjob_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_ics_recyclebinjob_modifiedonbehalfby");
			}
		}

		/// <summary>
		/// The ics_recyclebinlog block is the last ics_recyclebin-family group, again with created,
		/// created-on-behalf, modified and modified-on-behalf relationships.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ics_recyclebinlog_createdby")]
		public System.Collections.Generic.IEnumerable<ics_recyclebinlog> lk_ics_recyclebinlog_createdby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<ics_recyclebinlog>("lk_ics_recyclebinlog_createdby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_ics_recyclebinlog_createdby");
				// Assigning a sequence containing duplicates passes them through unchanged;
				// nothing in this setter filters or de-duplicates the records.
				this.SetRelatedEntities<ics_recyclebinlog>("lk_ics_recyclebinlog_createdby", null, value);
				this.OnPropertyChanged("lk_ics_recyclebinlog_createdby");
			}
		}

		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ics_recyclebinlog_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<ics_recyclebinlog> lk_ics_recyclebinlog_createdonbehalfby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<ics_recyclebinlog>("lk_ics_recyclebinlog_createdonbehalfby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_ics_recyclebinlog_createdonbehalfby");
				this.SetRelatedEntities<ics_recyclebinlog>("lk_ics_recyclebinlog_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_ics_recyclebinlog_createdonbehalfby");
			}
		}

		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ics_recyclebinlog_modifiedby")]
		public System.Collections.Generic.IEnumerable<ics_recyclebinlog> lk_ics_recyclebinlog_modifiedby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<ics_recyclebinlog>("lk_ics_recyclebinlog_modifiedby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_ics_recyclebinlog_modifiedby");
				this.SetRelatedEntities<ics_recyclebinlog>("lk_ics_recyclebinlog_modifiedby", null, value);
				this.OnPropertyChanged("lk_ics_recyclebinlog_modifiedby");
			}
		}

		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ics_recyclebinlog_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<ics_recyclebinlog> lk_ics_recyclebinlog_modifiedonbehalfby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<ics_recyclebinlog>("lk_ics_recyclebinlog_modifiedonbehalfby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_ics_recyclebinlog_modifiedonbehalfby");
				this.SetRelatedEntities<ics_recyclebinlog>("lk_ics_recyclebinlog_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_ics_recyclebinlog_modifiedonbehalfby");
			}
		}

		/// <summary>
		/// Import is reached through two schema-name prefixes. The two on-behalf relationships use
		/// lk_import_, while the created and modified ones below use lk_importbase_. All four yield
		/// Import records, so copy the strings verbatim rather than building them from the type
		/// name.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_import_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<Import> lk_import_createdonbehalfby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				// This reads the lk_import_createdonbehalfby key. The lk_importbase_createdby
				// property below uses a different key, so records assigned there do not appear
				// here.
				return this.GetRelatedEntities<Import>("lk_import_createdonbehalfby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_import_createdonbehalfby");
				this.SetRelatedEntities<Import>("lk_import_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_import_createdonbehalfby");
			}
		}

		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_import_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<Import> lk_import_modifiedonbehalfby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<Import>("lk_import_modifiedonbehalfby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_import_modifiedonbehalfby");
				this.SetRelatedEntities<Import>("lk_import_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_import_modifiedonbehalfby");
			}
		}

		/// <summary>
		/// Here the lk_importbase_ prefix starts. The property name carries the same prefix, so the
		/// name passed to the notifications still equals the property name.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_importbase_createdby")]
		public System.Collections.Generic.IEnumerable<Import> lk_importbase_createdby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<Import>("lk_importbase_createdby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_importbase_createdby");
				this.SetRelatedEntities<Import>("lk_importbase_createdby", null, value);
				this.OnPropertyChanged("lk_importbase_createdby");
			}
		}

		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_importbase_modifiedby")]
		public System.Collections.Generic.IEnumerable<Import> lk_importbase_modifiedby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<Import>("lk_importbase_modifiedby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_importbase_modifiedby");
				this.SetRelatedEntities<Import>("lk_importbase_modifiedby", null, value);
				this.OnPropertyChanged("lk_importbase_modifiedby");
			}
		}

		/// <summary>
		/// ImportEntityMapping returns to the four-way layout, with every schema name starting
		/// lk_importentitymapping_.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_importentitymapping_createdby")]
		public System.Collections.Generic.IEnumerable<ImportEntityMapping> lk_importentitymapping_createdby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<ImportEntityMapping>("lk_importentitymapping_createdby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_importentitymapping_createdby");
				this.SetRelatedEntities<ImportEntityMapping>("lk_importentitymapping_createdby", null, value);
				this.OnPropertyChanged("lk_importentitymapping_createdby");
			}
		}

		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_importentitymapping_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<ImportEntityMapping> lk_importentitymapping_createdonbehalfby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<ImportEntityMapping>("lk_importentitymapping_createdonbehalfby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_importentitymapping_createdonbehalfby");
				this.SetRelatedEntities<ImportEntityMapping>("lk_importentitymapping_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_importentitymapping_createdonbehalfby");
			}
		}

		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_importentitymapping_modifiedby")]
		public System.Collections.Generic.IEnumerable<ImportEntityMapping> lk_importentitymapping_modifiedby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<ImportEntityMapping>("lk_importentitymapping_modifiedby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_importentitymapping_modifiedby");
				this.SetRelatedEntities<ImportEntityMapping>("lk_importentitymapping_modifiedby", null, value);
				this.OnPropertyChanged("lk_importentitymapping_modifiedby");
			}
		}

		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_importentitymapping_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<ImportEntityMapping> lk_importentitymapping_modifiedonbehalfby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<ImportEntityMapping>("lk_importentitymapping_modifiedonbehalfby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_importentitymapping_modifiedonbehalfby");
				this.SetRelatedEntities<ImportEntityMapping>("lk_importentitymapping_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_importentitymapping_modifiedonbehalfby");
			}
		}

		/// <summary>
		/// ImportFile uses the lk_importfilebase_ prefix on all four of its relationships,
		/// including the on-behalf ones. This differs from Import, where the prefix varies between
		/// them.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_importfilebase_createdby")]
		public System.Collections.Generic.IEnumerable<ImportFile> lk_importfilebase_createdby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<ImportFile>("lk_importfilebase_createdby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_importfilebase_createdby");
				// The value's element type is ImportFile, matching the generic argument passed to
				// SetRelatedEntities.
				this.SetRelatedEntities<ImportFile>("lk_importfilebase_createdby", null, value);
				this.OnPropertyChanged("lk_importfilebase_createdby");
			}
		}

		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_importfilebase_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<ImportFile> lk_importfilebase_createdonbehalfby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<ImportFile>("lk_importfilebase_createdonbehalfby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_importfilebase_createdonbehalfby");
				this.SetRelatedEntities<ImportFile>("lk_importfilebase_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_importfilebase_createdonbehalfby");
			}
		}

		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_importfilebase_modifiedby")]
		public System.Collections.Generic.IEnumerable<ImportFile> lk_importfilebase_modifiedby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<ImportFile>("lk_importfilebase_modifiedby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_importfilebase_modifiedby");
				this.SetRelatedEntities<ImportFile>("lk_importfilebase_modifiedby", null, value);
				this.OnPropertyChanged("lk_importfilebase_modifiedby");
			}
		}

		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_importfilebase_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<ImportFile> lk_importfilebase_modifiedonbehalfby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<ImportFile>("lk_importfilebase_modifiedonbehalfby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_importfilebase_modifiedonbehalfby");
				this.SetRelatedEntities<ImportFile>("lk_importfilebase_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_importfilebase_modifiedonbehalfby");
			}
		}

		/// <summary>
		/// Only three properties target ImportJob: created by, created on behalf by and modified
		/// by. Code that expects the four-way set for every related type has to treat ImportJob
		/// separately.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_importjobbase_createdby")]
		public System.Collections.Generic.IEnumerable<ImportJob> lk_importjobbase_createdby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<ImportJob>("lk_importjobbase_createdby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_importjobbase_createdby");
				this.SetRelatedEntities<ImportJob>("lk_importjobbase_createdby", null, value);
				this.OnPropertyChanged("lk_importjobbase_createdby");
			}
		}

		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_importjobbase_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<ImportJob> lk_importjobbase_createdonbehalfby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<ImportJob>("lk_importjobbase_createdonbehalfby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_importjobbase_createdonbehalfby");
				this.SetRelatedEntities<ImportJob>("lk_importjobbase_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_importjobbase_createdonbehalfby");
			}
		}

		/// <summary>
		/// This is the last property in this class. Its setter keeps the same order as every other
		/// setter here: notify changing, store under the key with a null role, then notify changed.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_importjobbase_modifiedby")]
		public System.Collections.Generic.IEnumerable<ImportJob> lk_importjobbase_modifiedby
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return this.GetRelatedEntities<ImportJob>("lk_importjobbase_modifiedby", null);
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				this.OnPropertyChanging("lk_importjobbase_modifiedby");
				this.SetRelatedEntities<ImportJob>("lk_importjobbase_modifiedby", null, value);
				this.OnPropertyChanged("lk_importjobbase_modifiedby");
			}
		}
	}
}
#pragma warning restore CS1591
