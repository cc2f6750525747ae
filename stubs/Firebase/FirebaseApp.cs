// Stand-in for Firebase core (device): the dependency check reports everything available.
namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableDisabled, UnavailableInvalid, UnavilableMissing, UnavailablePermission, UnavailableUpdaterequired, UnavailableUpdating, UnavailableOther }

    public sealed class FirebaseApp
    {
        public static DependencyStatus CheckDependencies() { return DependencyStatus.Available; }
    }
}
