/*
 * Fields shared by all entities: href, name and optional popularity.
 */
namespace ZallaRia.Spotify.Entity
{
    public abstract class EntityBase
    {
        public string Href { get; set; }
        public string Name { get; set; }
        public double? Popularity { get; set; }
    }
}
