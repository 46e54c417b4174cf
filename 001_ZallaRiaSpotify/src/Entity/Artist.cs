/*
 * An artist with only the shared href, name and popularity fields.
 */
namespace ZallaRia.Spotify.Entity
{
    public class Artist : EntityBase
    {
    }
}
