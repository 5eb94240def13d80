/*
 * Decides which settings of a drop-down options control are shown, first by DropDownOptionsType
 * and then by flags such as IncludeFilter, IncludeDataList, AllowMultipleSelection and
 * DataListType. The factory creates a resolver for each listed name, and both GetDependencies and
 * IsVisible switch on that stored name. Grid title settings expose sorting, filtering and
 * data-list options, and a columns selector exposes three settings. The extended combo box and
 * suggest types expose data-list and multiple-selection options. Any other type hides everything.
 */
using Artech.Common.Properties;
using System;

namespace DalbeTo.Extensions.WWPPackagesCommon.UCResolvers
{
    public class DropDownOptionsResolvers : BaseResolverFactory
	{
		/// <summary>
		/// A name added here reaches the default branch of IsVisible unless it is handled there.
		/// That branch makes it visible for grid title settings and hidden for the columns selector
		/// and the extended types.
		/// </summary>
		public override IVisibleResolver GetVisibleResolver(string propName)
		{
			switch (propName)
			{
				case "DropDownOptionsTitleSettingsIcons":
				case "IncludeSortASC":
				case "IncludeSortDSC":
				case "IncludeFilter":
				case "FilterType":
				case "FilterIsRange":
				case "IncludeDataList":
				case "AllowMultipleSelection":
				case "DataListType":
				case "DataListFixedValues":
				case "DataListProcParametersPrefix":
				case "DataListProc":
				case "DataListGXProc":
				case "RemoteServicesParameters":
				case "SortASC":
				case "SortDSC":
				case "LoadingData":
				case "CleanFilter":
				case "RangeFilterFrom":
				case "RangeFilterTo":
				case "NoResultsFound":
				case "DataListUpdateMinimumCharacters":
				case "UpdateButtonText":
				case "ColumnsSelectorValues":
				case "FixedFilters":
				case "SearchButtonText":
				case "IncludeOnlySelectedOption":
				case "IncludeSelectAllOption":
				case "CategoryFilteredBehaviour":
				case "EmptyItem":
				case "EmptyItemText":
				case "OnlySelectedValues":
				case "SelectAllText":
				case "MultipleValuesSeparator":
					return new DropDownOptionsTitleSettingsVisibleResolver(propName);
				default:
					return null;
			}
		}



	}

    class DropDownOptionsTitleSettingsVisibleResolver : IVisibleResolver
	{
		private string m_propName;

		internal DropDownOptionsTitleSettingsVisibleResolver(string propName)
		{
			m_propName = propName;
		}

		/// <summary>
		/// For each name it handles, this lists every property that IsVisible reads for that name
		/// under any drop-down type. Each list starts with DropDownOptionsType, which IsVisible
		/// always reads first; unhandled names get null.
		/// </summary>
		public string[] GetDependencies()
		{
			switch (m_propName)
			{
				case "IncludeSortASC":
				case "IncludeSortDSC":
				case "IncludeFilter":
				case "IncludeDataList":
				case "DropDownOptionsTitleSettingsIcons":
				case "UpdateButtonText":
				case "ColumnsSelectorValues":
				case "CategoryFilteredBehaviour":
					return new[] { "DropDownOptionsType"};

				case "FilterType":
				case "FilterIsRange":
					return new[] { "DropDownOptionsType", "IncludeFilter" };

				case "IncludeOnlySelectedOption":
				case "IncludeSelectAllOption":
				case "EmptyItem":
				case "OnlySelectedValues":
				case "SelectAllText":
				case "MultipleValuesSeparator":
					return new[] { "DropDownOptionsType", "AllowMultipleSelection" };
				case "EmptyItemText":
                    // EmptyItemText also depends on EmptyItem, because the extended types show it
                    // only when EmptyItem is set.
                    return new[] { "DropDownOptionsType", "AllowMultipleSelection", "EmptyItem" };


				case "AllowMultipleSelection":
				case "DataListType":
					return new[] { "DropDownOptionsType", "IncludeDataList"};

				case "CleanFilter":
					return new[] { "DropDownOptionsType", "IncludeDataList", "IncludeFilter", "FixedFilters" };
				
				case "NoResultsFound":
				case "LoadingData":
				case "DataListUpdateMinimumCharacters":
					// DataListProc is read only by the extended-type branch for NoResultsFound and
					// LoadingData, which need a non-empty procedure name.
					return new[] { "DropDownOptionsType", "IncludeDataList", "DataListType", "IncludeFilter", "DataListProc" };

				case "DataListFixedValues":
				case "DataListProcParametersPrefix":
				case "DataListProc":
				case "DataListGXProc":
				case "RemoteServicesParameters":
					return new[] { "DropDownOptionsType", "IncludeDataList", "DataListType" };

				case "SortASC":
					return new[] { "DropDownOptionsType", "IncludeSortASC"};
				case "SortDSC":
					return new[] { "DropDownOptionsType", "IncludeSortDSC"};
				case "RangeFilterFrom":
				case "RangeFilterTo":
					return new[] { "DropDownOptionsType", "IncludeFilter", "FilterIsRange" };

				default:
					return null;
			}
		}

		/// <summary>
		/// Reads DropDownOptionsType once and branches on it. The comparisons are exact and
		/// case-sensitive, so an unrecognised or missing type reaches the final return false.
		/// </summary>
		public bool IsVisible(IPropertyBag properties)
		{
			string dropDownOptionsType = properties.GetPropertyValue<String>("DropDownOptionsType");
			if (dropDownOptionsType == "GridTitleSettings")
			{
				switch (m_propName)
				{
					// These settings are shown only by the extended branch and are always hidden
					// for grid title settings.
					case "DataListProcParametersPrefix":
					case "IncludeOnlySelectedOption":
					case "IncludeSelectAllOption":
					case "EmptyItem":
					case "EmptyItemText":
					case "OnlySelectedValues":
					case "SelectAllText":
					case "MultipleValuesSeparator":
						return false;
					case "FilterType":
					case "FilterIsRange":
						return properties.GetPropertyValue<Boolean>("IncludeFilter");
					case "AllowMultipleSelection":
					case "DataListType":
						return properties.GetPropertyValue<Boolean>("IncludeDataList");
					case "NoResultsFound":
						// With IncludeDataList true, this is shown for any DataListType starting
						// with Dynamic, or for other types when a filter is included. For example,
						// "FixedValues" with IncludeFilter false hides it.
						return 
							properties.GetPropertyValue<Boolean>("IncludeDataList") && 
							(properties.GetPropertyValue<String>("DataListType").StartsWith("Dynamic") || properties.GetPropertyValue<Boolean>("IncludeFilter"));
					case "DataListFixedValues":
						return properties.GetPropertyValue<Boolean>("IncludeDataList") && properties.GetPropertyValue<String>("DataListType") == "FixedValues";
					case "LoadingData":
					case "DataListProc":
					case "DataListGXProc":
					case "RemoteServicesParameters":
						// StartsWith accepts Dynamic and any longer name beginning with it,
						// whereas DataListUpdateMinimumCharacters below needs exactly Dynamic.
						return properties.GetPropertyValue<Boolean>("IncludeDataList") && properties.GetPropertyValue<String>("DataListType").StartsWith("Dynamic");
					case "DataListUpdateMinimumCharacters":
						return
							properties.GetPropertyValue<Boolean>("IncludeFilter") &&
							properties.GetPropertyValue<Boolean>("IncludeDataList") &&
							properties.GetPropertyValue<String>("DataListType") == "Dynamic";
					case "CleanFilter":
						// Shown if any source of filtering is present: a data list, a filter, or a
						// FixedFilters value other than the empty string.
						return properties.GetPropertyValue<Boolean>("IncludeDataList") || properties.GetPropertyValue<Boolean>("IncludeFilter") || properties.GetPropertyValue<String>("FixedFilters") != "";
					case "SortASC":
						return properties.GetPropertyValue<Boolean>("IncludeSortASC");
					case "SortDSC":
						return properties.GetPropertyValue<Boolean>("IncludeSortDSC");
					case "RangeFilterFrom":
					case "RangeFilterTo":
						return 
							properties.GetPropertyValue<Boolean>("IncludeFilter") &&
							properties.GetPropertyValue<Boolean>("FilterIsRange");

					// Unhandled names are always visible for grid title settings. These include
					// the Include* flags, UpdateButtonText, FixedFilters and SearchButtonText.
					default:
						return true;
				}
			}
            else if (dropDownOptionsType == "GridColumnsSelector")
            {
                // A columns selector shows only these three settings and hides every other one.
                if (m_propName == "UpdateButtonText" || m_propName == "DropDownOptionsTitleSettingsIcons" || m_propName == "ColumnsSelectorValues")
                {
                    return true;
                }
                return false;
            }
			else if (dropDownOptionsType == "ExtendedComboBox" || dropDownOptionsType == "ExtendedSuggest")
			{
				// Names with no case here, such as IncludeFilter or SortASC, skip the switch and
				// end at the final return false.
				switch (m_propName)
				{
					case "LoadingData":
					case "NoResultsFound":
						// Shown only for a Dynamic list that has a procedure name set.
						// IsNullOrEmpty treats a missing name and an empty one alike.
						return
							properties.GetPropertyValue<String>("DataListType") == "Dynamic" &&
							!String.IsNullOrEmpty(properties.GetPropertyValue<String>("DataListProc"));
					case "AllowMultipleSelection":
                    case "DropDownOptionsTitleSettingsIcons":
                    case "DataListUpdateMinimumCharacters":
                    case "CategoryFilteredBehaviour":
                    case "EmptyItem":
					case "DataListType":
						return true;
					case "IncludeOnlySelectedOption":
					case "IncludeSelectAllOption":
					case "OnlySelectedValues":
					case "SelectAllText":
					case "MultipleValuesSeparator":
						return properties.GetPropertyValue<Boolean>("AllowMultipleSelection");
					case "EmptyItemText":
                        return properties.GetPropertyValue<Boolean>("EmptyItem");
					case "DataListFixedValues":
						return properties.GetPropertyValue<String>("DataListType") == "FixedValues";
					case "DataListProc":
					case "DataListGXProc":
					case "RemoteServicesParameters":
					case "DataListProcParametersPrefix":
						return properties.GetPropertyValue<String>("DataListType") == "Dynamic";
				}
			}
			return false;
		}
	}
}
