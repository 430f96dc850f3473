/*
 * Checks how removal and deletion flow through the entities' change tracking: children removed
 * from collections, cascading MarkAsDeleted, detaching related entities that do not cascade, and
 * the rule for identifying relations. Each test builds entities in memory and uses
 * Stored.Unchanged to set up entities that the assertions treat as already stored.
 */
using System;
using EntitiesLayer;
using Xunit;

namespace BackEnd.Tests
{
    public class DeleteTests
    {
        [Fact]
        public void RemovingAStoredChildDeletesItAndAnAddedOneIsOnlyDropped()
        {
            var order = new PurchaseOrderHeader();
            var storedLine = new PurchaseOrderDetail();
            order.PurchaseOrderDetails.Add(storedLine);
            // The link exists before both are marked, so the test expects its removal to appear as
            // a removal record on the order.
            Stored.Unchanged(order);
            Stored.Unchanged(storedLine);
            var newLine = new PurchaseOrderDetail();
            // Added after that baseline, so this line is expected to stay Added, lose its parent
            // and leave no addition record once removed.
            order.PurchaseOrderDetails.Add(newLine);

            order.PurchaseOrderDetails.Remove(storedLine);
            order.PurchaseOrderDetails.Remove(newLine);

            Assert.Equal(ObjectState.Deleted, storedLine.ChangeTracker.State);
            Assert.Equal(ObjectState.Added, newLine.ChangeTracker.State);
            Assert.Null(newLine.PurchaseOrderHeader);
            Assert.False(order.ChangeTracker.ObjectsAddedToCollectionProperties.ContainsKey("PurchaseOrderDetails"));
            Assert.Equal(new object[] { storedLine }, order.ChangeTracker.ObjectsRemovedFromCollectionProperties["PurchaseOrderDetails"]);
        }

        [Fact]
        public void MarkAsDeletedOnAParentCascadesToItsChildren()
        {
            var document = new Document();
            var first = new ProductDocument { Document = document };
            var second = new ProductDocument { Document = document };
            // All three are marked so the cascade is checked on children that count as stored.
            foreach (var entity in new IObjectWithChangeTracker[] { document, first, second })
            {
                Stored.Unchanged(entity);
            }

            document.MarkAsDeleted();

            Assert.Equal(ObjectState.Deleted, first.ChangeTracker.State);
            Assert.Equal(ObjectState.Deleted, second.ChangeTracker.State);
            Assert.Empty(document.ProductDocuments);
            Assert.Null(first.Document);
        }

        [Fact]
        public void DeletingAnEntityDetachesItsRelatedEntitiesThatDoNotCascade()
        {
            var unit = new UnitMeasure();
            var line = new BillOfMaterial { UnitMeasure = unit };
            // Only the unit is marked; the line is expected to be detached from it, not deleted.
            Stored.Unchanged(unit);

            unit.MarkAsDeleted();

            Assert.Null(line.UnitMeasure);
            Assert.Empty(unit.BillOfMaterials);
            Assert.Equal(ObjectState.Deleted, unit.ChangeTracker.State);
        }

        [Fact]
        public void IdentifyingPrincipalChangesOnlyWhileTheDependentIsAdded()
        {
            var france = new CountryRegion { CountryRegionCode = "FR" };
            var stored = Stored.Unchanged(new CountryRegionCurrency { CountryRegionCode = "DE" });
            var added = new CountryRegionCurrency { CountryRegionCode = "DE" };
            added.StartTracking();

            // The stored dependent refuses a new identifying principal and keeps a null reference,
            // while the added one accepts it and takes its code, FR.
            Assert.Throws<InvalidOperationException>(() => stored.CountryRegion = france);
            added.CountryRegion = france;

            Assert.Null(stored.CountryRegion);
            Assert.Equal("FR", added.CountryRegionCode);
        }
    }
}
