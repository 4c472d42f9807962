/*
 * Tests the SQLite change detectors, the hash calculator that feeds them, the
 * ChangeDetectionResult constructor and the CacheFilter. The detector tests give one fresh
 * database file to several detector instances in turn, so each instance sees what the instances
 * before it stored. Run drives the newer detectors through one full cycle of detect, infer
 * deletions, accept and commit. The obsolete SqliteChangeDetector and the CacheFilter are driven
 * through their own calls instead, and the tests check how each object's result type moves from
 * one run to the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ChangeAndDeletionTooling;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PriviNia.Tests.ChangeAndDeletionTooling
{
    public class ChangeDetectorTests
    {
        /// <summary>
        /// Parent is a reference-typed property, which lets
        /// Hash_follows_simple_property_values_only show that such a property does not change the
        /// hash.
        /// </summary>
        public class Item
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public Item Parent { get; set; }
        }

        /// <summary>
        /// The GUID folder and its "sub" folder do not exist yet, so every call gives a database no
        /// other test shares, and the tests rely on the detector creating the missing folders.
        /// </summary>
        private static string NewDbPath() =>
            Path.Combine(Path.GetTempPath(), "cdt_" + Guid.NewGuid().ToString("N"), "sub", "cache.sqlite");

        /// <summary>
        /// The hash covers every simple property and the unique value is the Id as a string, so
        /// results are looked up by keys such as "1".
        /// </summary>
        private static SqliteChangeDetectorOptions Options(string path) =>
            new SqliteChangeDetectorOptions(path, "Item", o => BasicObjectHashCalculator.CalculateHashFromProperties(o), o => ((Item)o).Id.ToString());

        /// <summary>
        /// ToDictionary throws on a duplicate key, so a run that reported one Id twice (for example
        /// as both Updated and Deleted) fails the test.
        /// </summary>
        private static Dictionary<string, ChangeDetectionResultType> Types(IEnumerable<ChangeDetectionResult> results) =>
            results.ToDictionary(r => r.UniqueValue, r => r.Type);

        // One run of the detector as a cache writer drives it: detect, infer deletions, accept all, commit.
        private static Dictionary<string, ChangeDetectionResultType> Run(IObjectChangeDetector detector, params Item[] items)
        {
            // ToList runs detection to the end before deletions are inferred, so inference works
            // from the complete set of objects this run saw.
            var results = detector.DetectChanges(items).ToList();
            // Deletions join the same list, so the accept and commit calls below act on them too,
            // and the next run no longer finds their rows.
            results.AddRange(detector.InferDeletedObjectsFromChangeDetectedObjects().ToList());
            detector.MarkChangeDetectedResultAsAcceptedAsync(results).Wait();
            detector.CommitAsync().Wait();
            return Types(results);
        }

        [Fact]
        public void ObjectDetector_finds_created_updated_unchanged_and_deleted_across_runs()
        {
            var path = NewDbPath();
            // The cache is empty, so all three items are Created and, once committed, stored.
            using (var d = new SqliteObjectChangeDetector(Options(path)))
                Assert.All(Run(d, new Item { Id = 1, Name = "a" }, new Item { Id = 2, Name = "b" }, new Item { Id = 3, Name = "c" }).Values,
                    t => Assert.Equal(ChangeDetectionResultType.Created, t));

            using (var d = new SqliteObjectChangeDetector(Options(path)))
            {
                // Against the first run: Id 1 keeps Name "a" and is Unchanged, Id 2 goes from "b"
                // to "B" and is Updated, and Id 3 is absent and is inferred Deleted.
                var types = Run(d, new Item { Id = 1, Name = "a" }, new Item { Id = 2, Name = "B" });
                Assert.Equal(ChangeDetectionResultType.Unchanged, types["1"]);
                Assert.Equal(ChangeDetectionResultType.Updated, types["2"]);
                Assert.Equal(ChangeDetectionResultType.Deleted, types["3"]);
            }

            // The accepted deletion removed row 3 and the accepted update stored the new hash.
            using (var d = new SqliteObjectChangeDetector(Options(path)))
            {
                var types = Run(d, new Item { Id = 1, Name = "a" }, new Item { Id = 2, Name = "B" });
                // Sorting the keys makes the check independent of the order results come back in;
                // Id 3 gives no result at all.
                Assert.Equal(new[] { "1", "2" }, types.Keys.OrderBy(k => k));
                Assert.All(types.Values, t => Assert.Equal(ChangeDetectionResultType.Unchanged, t));
            }
        }

        [Fact]
        public void ObjectDetectorV2_compares_string_hashes_and_infers_deletions()
        {
            var path = NewDbPath();
            // The V2 options use the Name string itself as the hash, so a change in case alone,
            // "a" to "A", makes the item Updated.
            var options = new SqliteChangeDetectorOptionsV2(path, "Item", o => ((Item)o).Name, o => ((Item)o).Id.ToString());
            using (var d = new SqliteObjectChangeDetectorV2(options))
                Run(d, new Item { Id = 1, Name = "a" }, new Item { Id = 2, Name = "b" });

            using (var d = new SqliteObjectChangeDetectorV2(options))
            {
                // Only Id 1 is passed, so Id 2, stored by the first run, is inferred Deleted.
                var types = Run(d, new Item { Id = 1, Name = "A" });
                Assert.Equal(ChangeDetectionResultType.Updated, types["1"]);
                Assert.Equal(ChangeDetectionResultType.Deleted, types["2"]);
            }
        }

        [Fact]
        public void Obsolete_detector_stamps_rows_and_removes_inferred_deletions_on_accept()
        {
            var path = NewDbPath();
            // This detector has no commit call: AcceptChangeDetectionResultsAsync takes no results
            // and stores what was detected, as the second instance seeing Id 1 as Unchanged shows.
            using (var d = new SqliteChangeDetector(Options(path)))
            {
                Assert.All(d.DetectChanges(new[] { new Item { Id = 1, Name = "a" }, new Item { Id = 2, Name = "b" }, new Item { Id = 3, Name = "c" } }).ToList(),
                    r => Assert.Equal(ChangeDetectionResultType.Created, r.Type));
                d.AcceptChangeDetectionResultsAsync().Wait();
            }

            using (var d = new SqliteChangeDetector(Options(path)))
            {
                var types = Types(d.DetectChanges(new[] { new Item { Id = 1, Name = "a" }, new Item { Id = 2, Name = "B" } }).ToList());
                Assert.Equal(ChangeDetectionResultType.Unchanged, types["1"]);
                Assert.Equal(ChangeDetectionResultType.Updated, types["2"]);
                // Id 3, stored by the first instance but not passed here, is the only inferred
                // deletion.
                Assert.Equal(new[] { "3" }, d.InferDeletedObjectsFromChangeDetectedObjects().Select(r => r.UniqueValue).ToArray());
                d.AcceptChangeDetectionResultsAsync().Wait();
            }

            using (var d = new SqliteChangeDetector(Options(path)))
            {
                // ToList forces detection before inference; nothing is accepted, so this last run
                // leaves the store as it was.
                d.DetectChanges(new[] { new Item { Id = 1, Name = "a" }, new Item { Id = 2, Name = "B" } }).ToList();
                Assert.Empty(d.InferDeletedObjectsFromChangeDetectedObjects());
            }
        }

        [Fact]
        public void Results_are_kept_only_when_accepted_by_the_same_detector_and_committed()
        {
            var path = NewDbPath();
            List<ChangeDetectionResult> foreign;
            // This detector uses its own database, so its results, for an Item with Id 9 and a
            // null Name, belong to a different detector than d.
            using (var other = new SqliteObjectChangeDetector(Options(NewDbPath())))
                foreign = other.DetectChanges(new[] { new Item { Id = 9 } }).ToList();

            using (var d = new SqliteObjectChangeDetector(Options(path)))
            {
                var results = d.DetectChanges(new[] { new Item { Id = 1, Name = "a" } }).ToList();
                // GetAwaiter().GetResult() rethrows the InvalidOperationException itself, where
                // Wait() would wrap it in an AggregateException and fail Assert.Throws.
                Assert.Throws<InvalidOperationException>(() => d.MarkChangeDetectedResultAsAcceptedAsync(foreign).GetAwaiter().GetResult());
                d.MarkChangeDetectedResultAsAcceptedAsync(results).Wait();
                // Disposed without CommitAsync: the insert is rolled back.
            }

            using (var d = new SqliteObjectChangeDetector(Options(path)))
            {
                // Id 1 is Created again, which shows that the accepted but uncommitted insert
                // above was not kept.
                Assert.Equal(ChangeDetectionResultType.Created, d.DetectChanges(new[] { new Item { Id = 1, Name = "a" } }).Single().Type);
                // The using block disposes d again at its end, so the test also needs a second
                // Dispose to pass without an exception.
                d.Dispose();
                // Even an empty set of results throws once the detector is disposed, so the
                // disposed check comes before any result is looked at.
                Assert.Throws<ObjectDisposedException>(() => d.MarkChangeDetectedResultAsAcceptedAsync(new ChangeDetectionResult[0]).GetAwaiter().GetResult());
            }
        }

        [Fact]
        public void Hash_follows_simple_property_values_only()
        {
            var a = new Item { Id = 1, Name = "a", Parent = new Item { Id = 5 } };
            // The two items differ only in Parent.Id (5 against 6) and still hash alike, so the
            // nested object does not count.
            Assert.Equal(BasicObjectHashCalculator.CalculateHashFromProperties(a),
                BasicObjectHashCalculator.CalculateHashFromProperties(new Item { Id = 1, Name = "a", Parent = new Item { Id = 6 } }));
            Assert.NotEqual(BasicObjectHashCalculator.CalculateHashFromProperties(a),
                BasicObjectHashCalculator.CalculateHashFromProperties(new Item { Id = 1, Name = "b" }));
            // Names "a" and "b" hash alike once "Name" is passed, so the array lists properties
            // left out of the hash: only Id 1 remains on both sides.
            Assert.Equal(BasicObjectHashCalculator.CalculateHashFromProperties(a, new[] { "Name" }),
                BasicObjectHashCalculator.CalculateHashFromProperties(new Item { Id = 1, Name = "b" }, new[] { "Name" }));
            // A null object gives a hash of 0 rather than an exception.
            Assert.Equal(0, BasicObjectHashCalculator.CalculateHashFromProperties(null));
        }

        /// <summary>
        /// Content is a byte array, the one property type the byte-array test hashes besides Id.
        /// </summary>
        public class Document
        {
            public int Id { get; set; }
            public byte[] Content { get; set; }
        }

        [Fact]
        public void Hash_of_a_byte_array_follows_its_contents()
        {
            // Two separate arrays holding 1, 2, 3 give equal hashes, so an array counts by its
            // contents, not by its reference.
            Assert.Equal(BasicObjectHashCalculator.CalculateHashFromProperties(new Document { Id = 1, Content = new byte[] { 1, 2, 3 } }),
                BasicObjectHashCalculator.CalculateHashFromProperties(new Document { Id = 1, Content = new byte[] { 1, 2, 3 } }));
        }

        [Fact]
        public void Result_needs_an_identifier_and_a_defined_type()
        {
            // A whitespace-only identifier is rejected, not just a null one.
            Assert.Throws<ArgumentException>(() => new ChangeDetectionResult(null, " ", ChangeDetectionResultType.Deleted));
            // The identifier "1" is valid here, and ChangeDetectionResultType defines no value 7,
            // so the enum check is what throws.
            Assert.Throws<System.ComponentModel.InvalidEnumArgumentException>(() => new ChangeDetectionResult(null, "1", (ChangeDetectionResultType)7));
        }
    }

    public class CacheFilterTests
    {
        [Fact]
        public void Filter_yields_new_and_changed_objects_until_their_hash_is_deleted()
        {
            // A fresh GUID folder keeps this test's database apart from every other run.
            var baseDir = Path.Combine(Path.GetTempPath(), "cdt_" + Guid.NewGuid().ToString("N"));
            // CacheFilter reads its base folder from this environment variable, so it must be set
            // before the filter is built.
            Environment.SetEnvironmentVariable("SqliteDbLocation", baseDir);
            try
            {
                // "id" and "region" make up the key of each object, so only "name" can change an
                // object's hash in the objects built below.
                var filter = new CacheFilter("a/b", "hashes", new[] { "id", "region" }, "Job");
                // The database file is created by the constructor, under the base folder plus the
                // given sub path.
                Assert.True(File.Exists(Path.Combine(baseDir, "a/b", "hashes.sqlite")));
                JToken Obj(int id, string name) => JObject.FromObject(new { id, region = "EU", name });

                // Both objects are new; Count enumerates to the end, which stores their hashes, as
                // the next full call shows.
                Assert.Equal(2, filter.FilterOutUnchanged(new[] { Obj(1, "a"), Obj(2, "b") }).Count());
                // Stopping early leaves the transaction uncommitted, so object 3 stays new.
                Assert.Single(filter.FilterOutUnchanged(new[] { Obj(3, "c") }).Take(1));
                // Object 1 is unchanged, object 2 changed from "b" to "B", and object 3 is still
                // new after the early stop, so two objects come back.
                Assert.Equal(2, filter.FilterOutUnchanged(new[] { Obj(1, "a"), Obj(2, "B"), Obj(3, "c") }).Count());
                // The same three objects again: all hashes were stored by the full enumeration
                // above, so nothing is new or changed.
                Assert.Empty(filter.FilterOutUnchanged(new[] { Obj(1, "a"), Obj(2, "B"), Obj(3, "c") }));

                // Removing object 1's hash makes it new again, while object 2 with "B" stays
                // unchanged, hence the single result below.
                filter.DeleteHash(new[] { Obj(1, "a") });
                Assert.Single(filter.FilterOutUnchanged(new[] { Obj(1, "a"), Obj(2, "B") }));
            }
            finally
            {
                // Clearing the variable keeps the folder from leaking into later tests in the same
                // process.
                Environment.SetEnvironmentVariable("SqliteDbLocation", null);
            }
        }
    }
}
