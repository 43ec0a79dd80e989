// Replaces the security-manager contract of the maker's shared library (Sollavo.Core.Security),
// which no registry serves.
using System;

namespace Sollavo.Core.Security
{
    public interface ISecurityManagerServiceBase
    {
        string UserName { get; }

        IObservable<string> UserNameChanged { get; }
    }
}
