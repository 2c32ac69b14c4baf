/*
 * View model for an autocomplete control. Typed text arrives through
 * AutoCompleteValueChangedCommand, which on the first character asks the setting service for
 * matches in the current Mode and ParentId and stores them in SearchResults. A chosen text arrives
 * through AutoCompleteSelectionChangedCommand and goes to SelectedSearchResult, whose setter
 * records it in Item as either an existing entry with its id or a new entry. Init must set Mode
 * before any search, because Search throws without it. Init also rebuilds the list and the
 * selection from an Item that already holds a value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using RalraTix.Common.Enums;
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using RalraTix.Infrastructure;
using Prism.Commands;
using Unity;

// ReSharper disable once CheckNamespace
namespace RalraTix.Controls
{
    public class AutoCompleteViewModel : ControlViewModelBase
    {
        /// <summary>
        /// Resolved from the Unity container in the constructor, not passed in.
        /// </summary>
        private readonly ISettingService _settingService;

        private List<SearchResult> _searchResults;
        private string _selectedSearchResult;

        public AutoCompleteViewModel()
        {
            _settingService = UnityResolver.Instance.Resolve<ISettingService>();
            // Runs here so Item and the result list exist before bindings or Init read them.
            SetViewModel();
        }

        /// <summary>
        /// Sealed because the constructor calls it. It resets Item to blank and starts an empty
        /// result list.
        /// </summary>
        protected sealed override void SetViewModel()
        {
            Item = new SearchResultItem();
            _searchResults = new List<SearchResult>();
        }

        SearchMode? _mode;
        public SearchMode? Mode
        {
            get { return _mode; }

            set
            {
                if (Equals(_mode, value))
                {
                    return;
                }
                _mode = value;
                RaisePropertyChanged();
            }
        }
        int? _parentId;
        public int? ParentId
        {
            get { return _parentId; }

            set
            {
                if (Equals(_parentId, value))
                {
                    return;
                }
                _parentId = value;
                RaisePropertyChanged();
            }
        }
        private SearchResultItem _item;
        public SearchResultItem Item
        {
            get { return _item; }

            set
            {
                if (Equals(_item, value))
                {
                    return;
                }
                _item = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Empty text clears the list in place, which raises no change notification. If the service
        /// returns null or no rows, the previous list stays as it was.
        /// </summary>
        private async Task Search(string name)
        {
            // Init has to run before the first search.
            if (!Mode.HasValue)
            {
                throw new Exception("Please set Search Mode");
            }
            if (name.Length == 0)
            {
                SearchResults.Clear();
            }
            else
            {
                var searchResultsResponse = await _settingService.GetDataList<SearchResult>(name, Mode.Value, ParentId);
                var searchResults = searchResultsResponse.GetData<List<SearchResult>>();
                if (searchResults != null && searchResults.Any())
                {
                    // A new list instance is assigned so that SetProperty sees a different
                    // reference and notifies the view.
                    SearchResults = new List<SearchResult>(searchResults);
                }
            }
        }

        /// <summary>
        /// Each read of this property builds a new command instance.
        /// </summary>
        public DelegateCommand<string> AutoCompleteValueChangedCommand
        {
            get
            {
                return new DelegateCommand<string>(async text =>
                {
                    // Only the first typed character triggers a fetch; longer text returns here
                    // and leaves the list fetched for that first character in place. Null goes on
                    // to the empty-text branch.
                    if (text?.Length > 1)
                    {
                        return;
                    }

                    if (string.IsNullOrEmpty(text))
                    {
                        SearchResults.Clear();
                        SelectedSearchResult = "";
                    }
                    else if (text.Length == 1)
                    {
                        await Search(text);
                    }
                });
            }
        }

        public DelegateCommand<string> AutoCompleteSelectionChangedCommand
        {
            get
            {
                return new DelegateCommand<string>((text) =>
                {
                    // Equal text is skipped, so the setter's Item updates run only on a real
                    // change.
                    if (SelectedSearchResult != text)
                    {
                        SelectedSearchResult = text;
                    }
                });
            }
        }

        public List<SearchResult> SearchResults
        {
            get { return _searchResults; }
            set
            {
                // List equality here is by reference, so only a new list instance gets past this
                // check.
                if (Equals(_searchResults, value))
                {
                    return;
                }
                SetProperty(ref _searchResults, value);
            }
        }


        [Required]
        public string SelectedSearchResult
        {
            get { return _selectedSearchResult ?? ""; }
            set
            {
                // This comparison ignores case, so choosing "abc" after "ABC" changes nothing,
                // while the lookup below is case-sensitive.
                if (string.Equals(_selectedSearchResult, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                // For example, if the list holds Name "Pune", Id 4, not custom, choosing "Pune"
                // sets ExisitingEntry "Pune" with id 4 and clears the new entry. Choosing "Pun"
                // finds no match, so it becomes NewEntry "Pun" with id 0.
                var searchResult = SearchResults.FirstOrDefault(x => x.Name == value);
                if (string.IsNullOrEmpty(value))
                {
                    Item.ExisitingEntry = "";
                    Item.ExisitingEntryId = 0;
                    Item.NewEntry = null;
                    Item.NewEntryId = 0;
                }
                else if (searchResult != null && !searchResult.IsCustom)
                {
                    Item.ExisitingEntry = searchResult.Name;
                    Item.ExisitingEntryId = searchResult.Id;
                    Item.NewEntry = null;
                    Item.NewEntryId = 0;
                }
                else
                {
                    Item.NewEntry = value;
                    // A typed name that is not a listed custom entry with an id has no id, so an
                    // earlier entry's id is not kept.
                    if (searchResult?.Id > 0)
                    {
                        Item.NewEntryId = searchResult.Id;
                    }
                    else
                    {
                        Item.NewEntryId = 0;
                    }
                    Item.ExisitingEntry = null;
                    Item.ExisitingEntryId = 0;
                }
                SetProperty(ref _selectedSearchResult, value);
                // Tells the binding to read the command property again, which hands it a fresh
                // command.
                RaisePropertyChanged(nameof(AutoCompleteSelectionChangedCommand));
            }
        }

        /// <summary>
        /// For example, an Item with NewEntry "X", NewEntryId 7 and ExisitingEntryId 0 yields Name
        /// "X", Id 7, IsCustom true. Selecting it then takes the setter's else branch and keeps id
        /// 7.
        /// </summary>
        public void Init(SearchMode mode, int? parentId = null)
        {
            Mode = mode;
            ParentId = parentId;
            // Skipped when Item is blank, so a fresh control starts with no list and no selection.
            if (Item.ExisitingEntryId != 0 || !string.IsNullOrEmpty(Item.NewEntry))
            {
                SearchResult itemSearchResult = new SearchResult
                {
                    Name = Item.ExisitingEntryId != 0 ? Item.ExisitingEntry : Item.NewEntry,
                    Id = Item.ExisitingEntryId != 0 ? Item.ExisitingEntryId : Item.NewEntryId,
                    IsCustom = Item.ExisitingEntryId == 0
                };
                // The entry is added in place, and each call to Init adds one more. Lookups by
                // name take the first match.
                SearchResults.Add(itemSearchResult);
                // The selection starts as null, so this assignment passes the equality check and
                // fills Item from the new entry.
                SelectedSearchResult = itemSearchResult.Name;
            }
        }
        /// <summary>
        /// The selection setter fills either the existing-entry pair or the new-entry pair and
        /// resets the other pair.
        /// </summary>
        public class SearchResultItem
        {
            public string ExisitingEntry { get; set; }
            public int ExisitingEntryId { get; set; }
            public string NewEntry { get; set; }
            public int NewEntryId { get; set; }
        }

    }
}
