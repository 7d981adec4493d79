// GenerateTrack imports this namespace of the in-house library, but uses nothing from it.
namespace Rennotra.Extensions
{
}
