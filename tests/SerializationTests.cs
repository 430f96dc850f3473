/*
 * Round-trips entity graphs through DataContractSerializer and checks that shared references, back
 * references, tracking state and recorded changes survive. RoundTrip writes each graph to a memory
 * stream and reads a copy back for the assertions.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using EntitiesLayer;
using Xunit;

namespace BackEnd.Tests
{
    public class SerializationTests
    {
        [Fact]
        public void GraphComesBackAsSentWithTrackingOnAndNothingRecordedWhileReading()
        {
            var product = new Product { ProductID = 7 };
            var unit = new UnitMeasure { UnitMeasureCode = "EA" };
            // These two lines are added before tracking starts, so they are not recorded as
            // additions, though each joins product's collection.
            unit.BillOfMaterials.Add(new BillOfMaterial { Product = product });
            unit.BillOfMaterials.Add(new BillOfMaterial { Product = product });
            Stored.Unchanged(unit);
            // From here the unit is tracked, so this edit makes it Modified and the next line is
            // recorded as added.
            unit.Name = "Each";
            unit.BillOfMaterials.Add(new BillOfMaterial { Product = product });

            var copy = RoundTrip(unit);

            Assert.Equal(3, copy.BillOfMaterials.Count);
            Assert.Same(copy.BillOfMaterials[0].Product, copy.BillOfMaterials[2].Product);
            Assert.Same(copy, copy.BillOfMaterials[1].UnitMeasure);
            Assert.True(copy.ChangeTracker.ChangeTrackingEnabled);
            Assert.Equal(ObjectState.Modified, copy.ChangeTracker.State);
            Assert.Equal(new object[] { copy.BillOfMaterials[2] }, copy.ChangeTracker.ObjectsAddedToCollectionProperties["BillOfMaterials"]);
            Assert.Equal(ObjectState.Added, copy.BillOfMaterials[2].ChangeTracker.State);
            // The first line was unchanged, so empty original values show that reading the graph
            // recorded nothing.
            Assert.Empty(copy.BillOfMaterials[0].ChangeTracker.OriginalValues);
            Assert.Equal(3, copy.BillOfMaterials[0].Product.BillOfMaterials.Count);
        }

        [Fact]
        public void ReplacingACollectionWhileTrackedThrows()
        {
            var copy = RoundTrip(new UnitMeasure());

            // Tracking is on after reading, so assigning a new collection instance throws.
            Assert.Throws<InvalidOperationException>(() => copy.Products = new TrackableCollection<Product>());
        }

        static T RoundTrip<T>(T graph)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, graph);
                // Rewind so ReadObject starts at the beginning of what was just written.
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}
