using EntitiesLayer;

namespace BackEnd.Tests
{
    static class Stored
    {
        // An entity as the service hands it out: tracked, and Unchanged because its row exists.
        public static T Unchanged<T>(T entity) where T : IObjectWithChangeTracker
        {
            entity.StartTracking();
            entity.ChangeTracker.State = ObjectState.Unchanged;
            return entity;
        }
    }
}
