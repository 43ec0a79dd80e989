/*
 * Supplies the fixed user name "Admin" and a change stream that completes at once without emitting
 * a name.
 */
using System;
using System.Reactive.Linq;
using Sollavo.Core.Security;

namespace Sollavo.IntelliForms.Shell
{
    public class BaseSecurityManager : ISecurityManagerServiceBase
    {
        public string UserName => "Admin";
        public IObservable<string> UserNameChanged { get; } = Observable.Empty<string>();
    }
}
