// Stand-in for Prism.Forms: resolving from the container, optionally with instances that replace
// what the container would give for some types (used to hand each view model a navigation
// service bound to its own page).
using System;

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        object Resolve(Type type);

        object Resolve(Type type, params (Type Type, object Instance)[] parameters);
    }
}
