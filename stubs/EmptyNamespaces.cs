// Stand-in for the namespaces GameController3 imports and uses nothing from (Photon.Realtime, RandomCities, RepeatSAPI). Not their code.

namespace Photon.Realtime
{
    // A namespace exists only with a type in it; this placeholder is that type.
    internal class NamespacePlaceholder { }
}

namespace RandomCities
{
    // A namespace exists only with a type in it; this placeholder is that type.
    internal class NamespacePlaceholder { }
}

namespace RepeatSAPI
{
    // A namespace exists only with a type in it; this placeholder is that type.
    internal class NamespacePlaceholder { }
}
