// Stand-in for the pattern module that the UI package loads by reflection. The pattern engine is
// not rebuilt: each action only reports, on the console, its number and the object it was given.
using System;
using Artech.Architecture.Common.Objects;

namespace DalbeTo.Patterns.WorkWithPlus
{
    public class WorkWithPattern
    {
        public PackagesActions GetPackagesActions()
        {
            return new PackagesActions();
        }
    }

    public class PackagesActions
    {
        public void ExecuteAction(int action, object parameter)
        {
            KBObject obj = parameter as KBObject;
            Console.WriteLine("WorkWithPlus pattern stand-in: action {0}{1}", action,
                parameter == null ? "" : " on " + (obj != null ? obj.Name : parameter));
        }
    }
}
