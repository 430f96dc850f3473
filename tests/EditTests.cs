/*
 * Checks what scalar edits do to an entity's tracked state, and that the key of a tracked stored
 * entity cannot be changed while an Added one can.
 */
using System;
using EntitiesLayer;
using Xunit;

namespace BackEnd.Tests
{
    public class EditTests
    {
        [Fact]
        public void ScalarEditMarksUnchangedModifiedButKeepsAddedAndDeleted()
        {
            var unchanged = Stored.Unchanged(new UnitMeasure { UnitMeasureCode = "KG" });
            var added = new UnitMeasure();
            added.StartTracking();
            var deleted = Stored.Unchanged(new UnitMeasure());
            deleted.MarkAsDeleted();

            // One edit per state: Unchanged is expected to become Modified, while Added and
            // Deleted keep their state.
            unchanged.Name = "Kilogram";
            added.Name = "Gram";
            deleted.Name = "Ton";

            Assert.Equal(ObjectState.Modified, unchanged.ChangeTracker.State);
            Assert.Equal(ObjectState.Added, added.ChangeTracker.State);
            Assert.Equal(ObjectState.Deleted, deleted.ChangeTracker.State);
        }

        [Fact]
        public void UntrackedEditLeavesTheState()
        {
            var fresh = new AWBuildVersion();
            var paused = Stored.Unchanged(new AWBuildVersion());
            paused.ChangeTracker.ChangeTrackingEnabled = false;

            // A new entity that never started tracking reports Added and is expected to keep it;
            // the paused one is expected to stay Unchanged because tracking was off during the
            // edit.
            fresh.Database_Version = "1";
            paused.Database_Version = "2";

            Assert.Equal(ObjectState.Added, fresh.ChangeTracker.State);
            Assert.Equal(ObjectState.Unchanged, paused.ChangeTracker.State);
        }

        [Fact]
        public void KeyChangeThrowsOnTrackedStoredEntityAndIsAllowedWhileAdded()
        {
            var stored = Stored.Unchanged(new Document { DocumentID = 5 });
            var added = new Document { DocumentID = 5 };
            added.StartTracking();

            // The rejected assignment must leave the stored key at 5, while the Added entity
            // accepts 6.
            Assert.Throws<InvalidOperationException>(() => stored.DocumentID = 6);
            added.DocumentID = 6;

            Assert.Equal(5, stored.DocumentID);
            Assert.Equal(6, added.DocumentID);
        }
    }
}
