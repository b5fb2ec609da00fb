// Namespaces that the scripts import and that hold no type of their own.
namespace AstroLords.Domain
{
}

namespace Assets.Scripts.AstroLords.Steam
{
}

namespace Assets.Scripts.AstroLords.Utils
{
}
