/*
 * Wraps the Windows Active Directory object picker as a WinForms CommonDialog. Callers set the
 * options, call AddScope once per scope, then show the dialog. AddScope turns a location and an
 * object type into one native scope record and stores it. RunDialog packs the stored scopes and
 * options into the picker's setup data and shows the native picker. Each returned selection is
 * wrapped in a DirectoryObjectPickerSelection, which maps its native scope bits back to
 * DirectoryObjectLocation and exposes the requested attribute values by name. Reset empties both
 * the scope list and the selection list, so scopes must be added again after it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.Win32.NativeComInterfaces;

namespace Dorbefen.FlexProfiles.ManagementConsole.NetworkResourceBrowsing {

    [DefaultProperty("SelectedObjects")]
    public class DirectoryObjectPickerDialog : CommonDialog {
        #region Constructors

        /// <summary>
        /// The two lists are created once and never replaced; Reset then puts every option in the
        /// same state a later Reset call would.
        /// </summary>
        public DirectoryObjectPickerDialog() {
            _dsopScopes    = new List<DSOP_SCOPE_INIT_INFO>();
            _selectedObjects = new List<DirectoryObjectPickerSelection>();

            Reset();
        }

        #endregion

        #region Instance Properties and Methods

        /// <summary>
        /// Names of directory attributes to fetch; RunDialog passes them to the picker and to each
        /// selection, which pairs them with the returned values by position.
        /// </summary>
        private string[]                           _attributes;
        /// <summary>
        /// Passed through NetUtils.GetCredentialWithDomain in RunDialog on Vista and later before
        /// any credentials are handed to the picker.
        /// </summary>
        private NetworkCredential                  _credential;
        /// <summary>
        /// One entry per AddScope call, kept in call order and turned into an array only when
        /// RunDialog runs.
        /// </summary>
        private readonly List<DSOP_SCOPE_INIT_INFO> _dsopScopes;
        private bool                               _enableMultiSelect;
        private bool                               _excludeBuiltinGroups;
        private bool                               _includeWellKnownPrincipals;
        /// <summary>
        /// Filled by RunDialog and emptied only by Reset, so repeated runs keep adding to it.
        /// </summary>
        private readonly List<DirectoryObjectPickerSelection>                  _selectedObjects;
        private bool                               _skipTargetComputerCheck;
        /// <summary>
        /// Read by AddScope at call time for the domain join lookup, and again by RunDialog as the
        /// picker's target computer.
        /// </summary>
        private string                             _targetComputer;

        public string[] Attributes {
            get { return _attributes; }

            set { _attributes = value; }
        }

        public bool EnableMultiSelect {
            get { return _enableMultiSelect; }

            set { _enableMultiSelect = value; }
        }

        public bool ExcludeBuiltinGroups {
            get { return _excludeBuiltinGroups; }

            set { _excludeBuiltinGroups = value; }
        }

        public bool IncludeWellKnownPrincipals {
            get { return _includeWellKnownPrincipals; }

            set { _includeWellKnownPrincipals = value; }
        }

        public string TargetComputer {
            get { return _targetComputer; }

            set { _targetComputer = value; }
        }

        /// <summary>
        /// Returns a new array on each call, so changes to it do not reach the internal list.
        /// </summary>
        public DirectoryObjectPickerSelection[] SelectedObjects {
            get { return _selectedObjects.ToArray(); }
        }

        public bool SkipTargetComputerCheck {
            get { return _skipTargetComputerCheck; }

            set { _skipTargetComputerCheck = value; }
        }

        /// <summary>
        /// Also drops every scope added so far and every earlier selection.
        /// </summary>
        public override void Reset()
        {
            _attributes = null;
            _credential = null;
            _dsopScopes.Clear();
            _enableMultiSelect          = false;
            _excludeBuiltinGroups       = false;
            _includeWellKnownPrincipals = false;
            _selectedObjects.Clear();
            _skipTargetComputerCheck  = false;
            _targetComputer           = null;
        }

        /// <summary>
        /// The target computer and the built-in-group and well-known-principal options are read
        /// during this call, so they must be set before it; changing them afterwards does not alter
        /// scopes already added.
        /// </summary>
        public void AddScope(DirectoryObjectLocation objectLocation, DirectoryObjectType objectType, bool starting)
        {
            // cbSize gets the marshalled size of the record, and every scope starts with the flag
            // asking for downlevel built-in paths.
            DSOP_SCOPE_INIT_INFO scopeInitInfo = new DSOP_SCOPE_INIT_INFO {
                cbSize   = (uint) Marshal.SizeOf(typeof(DSOP_SCOPE_INIT_INFO)),
                flScope = DSOP_SCOPE_FLAG.DSOP_SCOPE_FLAG_WANT_DOWNLEVEL_BUILTIN_PATH
            };

            #region Scope location

            // Each location bit is tested on its own, so a combined value such as Computer |
            // Domain adds both scope types to the same record.
            if ((objectLocation & DirectoryObjectLocation.Computer) == DirectoryObjectLocation.Computer) {
                scopeInitInfo.flType |= DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_TARGET_COMPUTER;
            }

            if ((objectLocation & DirectoryObjectLocation.Workgroup) == DirectoryObjectLocation.Workgroup) {
                scopeInitInfo.flType |= DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_WORKGROUP;
            }

            // Domain adds both the uplevel and the downlevel joined-domain types, which the Scope
            // property of a selection later maps back to Domain.
            if ((objectLocation & DirectoryObjectLocation.Domain) == DirectoryObjectLocation.Domain) {
                scopeInitInfo.flType |= DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_UPLEVEL_JOINED_DOMAIN |
                                        DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_DOWNLEVEL_JOINED_DOMAIN;

                string domainName;
                // The join lookup runs for every scope that includes Domain; when the computer is
                // not domain-joined, pwzDcName stays unset.
                var status = NetUtils.GetJoinInformation(_targetComputer, out domainName);

                if (status == ComputerJoinStatus.Domain) {
                    // Substring drops the first two characters of the controller name, so a value
                    // of \\dc01 becomes dc01.
                    scopeInitInfo.pwzDcName =
                    NetUtils.GetDomainControllerName(_targetComputer, domainName).
                    Substring("\\\\".Length);
                }
            }

            if ((objectLocation & DirectoryObjectLocation.Enterprise) == DirectoryObjectLocation.Enterprise) {
                scopeInitInfo.flType |= DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_ENTERPRISE_DOMAIN;
            }

            if ((objectLocation & DirectoryObjectLocation.GlobalCatalog) == DirectoryObjectLocation.GlobalCatalog) {
                scopeInitInfo.flType |= DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_GLOBAL_CATALOG;
            }

            if ((objectLocation & DirectoryObjectLocation.Forest) == DirectoryObjectLocation.Forest) {
                scopeInitInfo.flType |= DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_EXTERNAL_UPLEVEL_DOMAIN |
                                        DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_EXTERNAL_DOWNLEVEL_DOMAIN;
            }

            if ((objectLocation & DirectoryObjectLocation.UserDefined) == DirectoryObjectLocation.UserDefined) {
                scopeInitInfo.flType |= DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_USER_ENTERED_UPLEVEL_SCOPE |
                                        DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_USER_ENTERED_DOWNLEVEL_SCOPE;
            }

            #endregion

            #region ObjectType

            // Each object type sets three things: its default-filter scope flag, the matching
            // downlevel filter bit and the matching uplevel filter bit for both modes.
            if ((objectType & DirectoryObjectType.Users) == DirectoryObjectType.Users) {
                scopeInitInfo.flScope                |= DSOP_SCOPE_FLAG.DSOP_SCOPE_FLAG_DEFAULT_FILTER_USERS;
               scopeInitInfo.FilterFlags.flDownlevel |= DSOP_DOWNLEVEL_FILTER.DSOP_DOWNLEVEL_FILTER_USERS;

                scopeInitInfo.FilterFlags.Uplevel.flBothModes |= DSOP_FILTER.DSOP_FILTER_USERS;
            }

            if ((objectType & DirectoryObjectType.Groups) == DirectoryObjectType.Groups) {
                scopeInitInfo.flScope                |= DSOP_SCOPE_FLAG.DSOP_SCOPE_FLAG_DEFAULT_FILTER_GROUPS;
               scopeInitInfo.FilterFlags.flDownlevel |= DSOP_DOWNLEVEL_FILTER.DSOP_DOWNLEVEL_FILTER_LOCAL_GROUPS |
                                                        DSOP_DOWNLEVEL_FILTER.DSOP_DOWNLEVEL_FILTER_GLOBAL_GROUPS;

                scopeInitInfo.FilterFlags.Uplevel.flBothModes |= DSOP_FILTER.DSOP_FILTER_UNIVERSAL_GROUPS_SE |
                                                                DSOP_FILTER.DSOP_FILTER_GLOBAL_GROUPS_SE    |
                                                                DSOP_FILTER.DSOP_FILTER_DOMAIN_LOCAL_GROUPS_SE;

                // With ExcludeBuiltinGroups set, downlevel scopes get an explicit exclude bit and
                // uplevel scopes simply leave out the built-in groups filter; without it, only the
                // uplevel built-in filter is added.
                if (_excludeBuiltinGroups) {
                    scopeInitInfo.FilterFlags.flDownlevel |=
                        DSOP_DOWNLEVEL_FILTER.DSOP_DOWNLEVEL_FILTER_EXCLUDE_BUILTIN_GROUPS;
                } else {
                    scopeInitInfo.FilterFlags.Uplevel.flBothModes |= DSOP_FILTER.DSOP_FILTER_BUILTIN_GROUPS;
                }

                // This sits inside the Groups branch, so IncludeWellKnownPrincipals has no effect
                // on a scope that does not ask for groups.
                if (_includeWellKnownPrincipals) {
                    scopeInitInfo.FilterFlags.flDownlevel |=
                        DSOP_DOWNLEVEL_FILTER.DSOP_DOWNLEVEL_FILTER_ALL_WELLKNOWN_SIDS;

                    scopeInitInfo.FilterFlags.Uplevel.flBothModes |= DSOP_FILTER.DSOP_FILTER_WELL_KNOWN_PRINCIPALS;
                }
            }

            if ((objectType & DirectoryObjectType.Computers) == DirectoryObjectType.Computers) {
                scopeInitInfo.flScope                |= DSOP_SCOPE_FLAG.DSOP_SCOPE_FLAG_DEFAULT_FILTER_COMPUTERS;
                scopeInitInfo.FilterFlags.flDownlevel |= DSOP_DOWNLEVEL_FILTER.DSOP_DOWNLEVEL_FILTER_COMPUTERS;

                scopeInitInfo.FilterFlags.Uplevel.flBothModes |= DSOP_FILTER.DSOP_FILTER_COMPUTERS;
            }

            // Contacts get no downlevel filter bit, only the default-filter flag and the uplevel
            // filter.
            if ((objectType & DirectoryObjectType.Contacts) == DirectoryObjectType.Contacts) {
                scopeInitInfo.flScope |= DSOP_SCOPE_FLAG.DSOP_SCOPE_FLAG_DEFAULT_FILTER_CONTACTS;

                scopeInitInfo.FilterFlags.Uplevel.flBothModes |= DSOP_FILTER.DSOP_FILTER_CONTACTS;
            }

            // Marks this record as the scope the picker opens with.
            if (starting) {
                scopeInitInfo.flScope |= DSOP_SCOPE_FLAG.DSOP_SCOPE_FLAG_STARTING_SCOPE;
            }

            #endregion

            // The record is only stored here; nothing reaches the picker until RunDialog runs.
            _dsopScopes.Add(scopeInitInfo);
        }

        /// <summary>
        /// Builds the picker's setup data from the field values at this moment, shows the picker
        /// modally under hwndOwner and returns true when a selection list came back.
        /// </summary>
        protected override bool RunDialog(IntPtr hwndOwner) {
            DsObjectPickerInitializationInfo dopInitInfo = new DsObjectPickerInitializationInfo {
                AllowSelectMultipleObjects = _enableMultiSelect,
                AttributeNames = _attributes,
                Scopes                     = _dsopScopes.ToArray(),
                SkipTargetComputerDCCheck  = _skipTargetComputerCheck,
                TargetComputer             = _targetComputer
            };

            IDsObjectPicker dsObjectPicker;

            // On Windows version 6.0 and later the credential-capable picker class is used; on
            // older systems the plain picker class is used, with no credentials.
            if (Environment.OSVersion.Version >= WIN32_WINNT_VISTA) {
                IDsObjectPickerCredentials dsCredentials = new DsObjectPickerCredentialsClass();
                NetworkCredential          networkCredential =
                    NetUtils.GetCredentialWithDomain(_credential);

                // Credentials are set on the picker only when the resolved credential has a user
                // name; otherwise the picker keeps its default.
                if (NetUtils.IsCredentialUserNameSet(networkCredential)) {
                    dsCredentials.SetCredentials(networkCredential.UserName, networkCredential.Password);
                }

                // The credentials object also serves as the picker, so Initialize and InvokeDialog
                // below run on the same instance that holds the credentials.
                dsObjectPicker = dsCredentials;
            } else {
                dsObjectPicker = new DsObjectPickerClass();
            }

            // Initialize has to run before InvokeDialog, because it hands over the scopes and
            // options the dialog shows.
            dsObjectPicker.Initialize(dopInitInfo);
            DsObjectPickerSelectionList dsObjectPickerSelectionList = dsObjectPicker.InvokeDialog(hwndOwner);

            // A null list yields false and adds nothing; a non-null list, even an empty one,
            // yields true.
            if (dsObjectPickerSelectionList != null) {
                foreach (DsObjectPickerSelection dspSelection in dsObjectPickerSelectionList) {
                    // The same attribute name array given to the picker is passed on, so each
                    // selection can pair names with values by index.
                    _selectedObjects.Add(new DirectoryObjectPickerSelection(dspSelection, dopInitInfo.AttributeNames));
                }
            }

            return dsObjectPickerSelectionList != null;
        }

        #endregion

        #region Static Properties and Methods

        /// <summary>
        /// Compared with Environment.OSVersion.Version; any version at or above 6.0 takes the
        /// credentials path.
        /// </summary>
        private static readonly Version WIN32_WINNT_VISTA = new Version("6.0");

        #endregion
    }

    /// <summary>
    /// Read-only view of one picked object: its name, UPN, scope as a DirectoryObjectLocation and
    /// the values of the requested attributes.
    /// </summary>
    public class DirectoryObjectPickerSelection {
        #region Instance Properties and Methods

        private readonly IDictionary<string, object> _attributes;
        private readonly DsObjectPickerSelection     _selection;

        public string Name {
            get { return _selection.Name; }
        }

        /// <summary>
        /// Starts from Unknown and ORs in one location per matching native scope bit, so a
        /// selection can report more than one location.
        /// </summary>
        public DirectoryObjectLocation Scope {
            get {
                var location = DirectoryObjectLocation.Unknown;

                if ((_selection.Scope & DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_TARGET_COMPUTER) ==
                    DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_TARGET_COMPUTER) {
                    location |= DirectoryObjectLocation.Computer;
                }

                if ((_selection.Scope & DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_WORKGROUP) ==
                    DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_WORKGROUP) {
                    location |= DirectoryObjectLocation.Workgroup;
                }

                // Either joined-domain bit counts as Domain; for example, a selection from an
                // uplevel joined domain with no other bits gives Unknown | Domain.
                if ((_selection.Scope & DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_DOWNLEVEL_JOINED_DOMAIN) ==
                    DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_DOWNLEVEL_JOINED_DOMAIN ||
                    (_selection.Scope & DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_UPLEVEL_JOINED_DOMAIN) ==
                    DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_UPLEVEL_JOINED_DOMAIN) {
                    location |= DirectoryObjectLocation.Domain;
                }

                if ((_selection.Scope & DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_ENTERPRISE_DOMAIN) ==
                    DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_ENTERPRISE_DOMAIN) {
                    location |= DirectoryObjectLocation.Enterprise;
                }

                if ((_selection.Scope & DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_GLOBAL_CATALOG) ==
                    DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_GLOBAL_CATALOG) {
                    location |= DirectoryObjectLocation.GlobalCatalog;
                }

                if ((_selection.Scope & DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_EXTERNAL_DOWNLEVEL_DOMAIN) ==
                    DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_EXTERNAL_DOWNLEVEL_DOMAIN ||
                    (_selection.Scope & DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_EXTERNAL_UPLEVEL_DOMAIN) ==
                    DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_EXTERNAL_UPLEVEL_DOMAIN) {
                    location |= DirectoryObjectLocation.Forest;
                }

                if ((_selection.Scope & DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_USER_ENTERED_DOWNLEVEL_SCOPE) ==
                    DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_USER_ENTERED_DOWNLEVEL_SCOPE ||
                    (_selection.Scope & DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_USER_ENTERED_UPLEVEL_SCOPE) ==
                    DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_USER_ENTERED_UPLEVEL_SCOPE) {
                    location |= DirectoryObjectLocation.UserDefined;
                }

                return location;
            }
        }

        public string UserPrincipalName {
            get { return _selection.UserPrincipalName; }
        }

        /// <summary>
        /// Lookup ignores case through the dictionary's comparer; a name that was not requested
        /// returns null instead of throwing.
        /// </summary>
        public object this[string attribute] {
            get {
                _attributes.TryGetValue(attribute, out object attributeValie);
                return attributeValie;
            }
        }

        /// <summary>
        /// Pairs the requested attribute names with the selection's values by position, so value i
        /// belongs to name i.
        /// </summary>
        internal DirectoryObjectPickerSelection(DsObjectPickerSelection selection, string[] attributes) {
            // The ordinal, case-insensitive comparer means two requested names that differ only by
            // case collide, and Add then throws ArgumentException.
            _attributes = new SortedDictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            _selection = selection;

            // With no attribute names requested, the dictionary stays empty and every indexer
            // lookup returns null.
            if (attributes != null) {
                for (int index = 0; index < attributes.Length; index++) {
                    _attributes.Add(attributes[index], _selection.Attributes[index]);
                }
            }
        }

        #endregion
    }
}
