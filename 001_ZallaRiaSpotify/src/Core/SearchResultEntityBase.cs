/*
 * Shared paging fields for search results: page requested, query text, counts the service reports,
 * and a success flag.
 */
using System;

namespace ZallaRia.Spotify.Core
{
    public abstract class SearchResultEntityBase
    {
        public int? StartPage { get; set; }
        public String SearchTerms { get; set; }
        public int? TotalResults { get; set; }
        public int? StartIndex { get; set; }
        public int? ItemsPerPage { get; set; }
        public Boolean Success { get; set; }
    }
}
