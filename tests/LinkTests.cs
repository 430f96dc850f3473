/*
 * Checks that navigation properties keep both ends of a relationship and its key in step, and how
 * tracked entities record those edits. Each test changes one side of a link, then asserts on the
 * other side, the key property or the ChangeTracker. Stored.Unchanged marks an entity as tracked
 * and Unchanged first, where recording matters.
 */
using EntitiesLayer;
using Xunit;

namespace BackEnd.Tests
{
    public class LinkTests
    {
        [Fact]
        public void SettingAReferenceJoinsTheOtherSidesCollectionAndCopiesTheKey()
        {
            var germany = new CountryRegion { CountryRegionCode = "DE" };
            var euro = new Currency { CurrencyCode = "EUR" };
            // Nothing here is tracked, so only the fix-up of collections and keys is checked.
            var link = new CountryRegionCurrency();

            link.CountryRegion = germany;
            link.Currency = euro;

            Assert.Contains(link, germany.CountryRegionCurrencies);
            Assert.Contains(link, euro.CountryRegionCurrencies);
            Assert.Equal("DE", link.CountryRegionCode);
            Assert.Equal("EUR", link.CurrencyCode);
        }

        [Fact]
        public void AddingToACollectionSetsTheBackReferenceAndIsRecorded()
        {
            var unit = Stored.Unchanged(new UnitMeasure { UnitMeasureCode = "EA" });
            var line = new BillOfMaterial();

            // Because unit is tracked, the added line starts tracking too, and the addition is
            // recorded under the collection's property name.
            unit.BillOfMaterials.Add(line);

            Assert.Same(unit, line.UnitMeasure);
            Assert.Equal("EA", line.UnitMeasureCode);
            Assert.True(line.ChangeTracker.ChangeTrackingEnabled);
            Assert.Equal(new object[] { line }, unit.ChangeTracker.ObjectsAddedToCollectionProperties["BillOfMaterials"]);
        }

        [Fact]
        public void AForeignKeyThatNoLongerMatchesDropsTheReference()
        {
            var employee = new Employee { EmployeeID = 1 };
            var order = new PurchaseOrderHeader { Employee = employee };

            // Key 2 no longer matches employee's EmployeeID of 1, so the reference is cleared and
            // the order leaves employee's collection.
            order.EmployeeID = 2;

            Assert.Null(order.Employee);
            Assert.DoesNotContain(order, employee.PurchaseOrderHeaders);
        }

        [Fact]
        public void OriginalReferenceIsRecordedOnceAndDroppedWhenItComesBack()
        {
            var each = new UnitMeasure { UnitMeasureCode = "EA" };
            var box = new UnitMeasure { UnitMeasureCode = "BX" };
            var case1 = new UnitMeasure { UnitMeasureCode = "CS" };
            var line = Stored.Unchanged(new BillOfMaterial { UnitMeasure = each });

            // Only the first change away from EA is recorded, so moving on to CS keeps EA as the
            // original, for both the reference and its key.
            line.UnitMeasure = box;
            line.UnitMeasure = case1;
            Assert.Same(each, line.ChangeTracker.OriginalValues["UnitMeasure"]);
            Assert.Equal("EA", line.ChangeTracker.OriginalValues["UnitMeasureCode"]);

            // Restoring the original reference removes its recorded entry.
            line.UnitMeasure = each;
            Assert.False(line.ChangeTracker.OriginalValues.ContainsKey("UnitMeasure"));
        }
    }
}
