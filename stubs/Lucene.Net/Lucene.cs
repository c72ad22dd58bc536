// Replacement for the Lucene.Net 2.x members that Common calls, and for KTDictSeg's analyzer; only
// Lucene.Net 4.8 is served, so each member hands on to it. Indexes come out in Lucene 4.8's format.
extern alias Lucene48;
using System.IO;
using Lucene48::Lucene.Net.Util;
using Analysis48 = Lucene48::Lucene.Net.Analysis;
using Documents48 = Lucene48::Lucene.Net.Documents;
using Index48 = Lucene48::Lucene.Net.Index;
using Store48 = Lucene48::Lucene.Net.Store;

namespace Lucene.Net.Analysis
{
    public abstract class Analyzer
    {
        internal abstract Analysis48.Analyzer Inner { get; }
    }
}

namespace Lucene.Net.Analysis.KTDictSeg
{
    /// <summary>
    /// Chinese word segmentation, handed on to Lucene 4.8's SmartChineseAnalyzer.
    /// </summary>
    public class KTDictSegAnalyzer : Analyzer
    {
        private readonly Analysis48.Analyzer inner =
            new Lucene48::Lucene.Net.Analysis.Cn.Smart.SmartChineseAnalyzer(LuceneVersion.LUCENE_48);

        internal override Analysis48.Analyzer Inner
        {
            get { return inner; }
        }
    }
}

namespace Lucene.Net.Documents
{
    public class Document
    {
        internal readonly Documents48.Document Inner = new Documents48.Document();

        public void Add(Field field)
        {
            Inner.Add(field.Inner);
        }
    }

    public class Field
    {
        public enum Store { YES }

        /// <summary>
        /// TOKENIZED runs the value through the analyzer; UN_TOKENIZED indexes it as one term.
        /// </summary>
        public enum Index { TOKENIZED, UN_TOKENIZED }

        internal readonly Documents48.Field Inner;

        public Field(string name, string value, Store store, Index index)
        {
            Documents48.FieldType type = new Documents48.FieldType();
            type.IsIndexed = true;
            type.IsStored = store == Store.YES;
            type.IsTokenized = index == Index.TOKENIZED;
            type.Freeze();
            Inner = new Documents48.Field(name, value, type);
        }
    }
}

namespace Lucene.Net.Index
{
    using Lucene.Net.Analysis;
    using Lucene.Net.Documents;

    public class IndexWriter
    {
        private readonly Store48.Directory directory;
        private readonly Index48.IndexWriter inner;

        /// <summary>
        /// create true makes a new index in path, replacing one that is there; false adds to the
        /// index already in path.
        /// </summary>
        public IndexWriter(string path, Analyzer a, bool create)
        {
            directory = Store48.FSDirectory.Open(new DirectoryInfo(path));
            Index48.IndexWriterConfig config = new Index48.IndexWriterConfig(LuceneVersion.LUCENE_48, a.Inner);
            config.OpenMode = create ? Index48.OpenMode.CREATE : Index48.OpenMode.APPEND;
            inner = new Index48.IndexWriter(directory, config);
        }

        public void AddDocument(Document doc)
        {
            inner.AddDocument(doc.Inner);
        }

        public void Optimize()
        {
            inner.ForceMerge(1);
        }

        public void Close()
        {
            inner.Dispose();
            directory.Dispose();
        }
    }
}
