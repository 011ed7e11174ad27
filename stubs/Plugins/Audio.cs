/*
 * Stand-in for the EazyTools sound manager plug-in: the Audio type only, which the game names and
 * never calls.
 */
namespace EazyTools.SoundManager
{
    public class Audio { }
}
