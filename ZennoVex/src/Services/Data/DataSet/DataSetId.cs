/*
 * Models data-set addresses as trees of path fragments and turns them into Realm queries. A
 * DataSetTemplate is a chain of level names. FillTemplate and FillLevel build a DataSetId tree
 * from a template, placing id nodes between level nodes; the ids come from strings or from
 * ReferenceAttribute values that GetReferences reads off an object's properties. DataSetId nodes
 * hash and compare by their full slash path, so parent links must be in place before a node enters
 * a child set. BuildQuery walks from the root: id children become In conditions on the enclosing
 * property, and other children become nested conditions named by their fragment.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using ZennoVex.Services.Data.Core;
using System.Linq.Dynamic.Core;
using ZennoVex.Services.Data.Models;
namespace ZennoVex.Services.Data.DataSet
{
    public static class DataExtension {
        /// <summary>
        /// Returns one reference for each readable property of the runtime type that carries
        /// ReferenceAttribute or a Realm primary key and has a non-null value.
        /// </summary>
        public static IEnumerable<ReferenceAttribute> GetReferences(this IData data) {
            var references = new List<ReferenceAttribute>();
            foreach (var prop in data.GetType().GetProperties()) {
                // A ReferenceAttribute without a name is reported under the property's own name.
                var reference = (ReferenceAttribute)Attribute.GetCustomAttribute(prop, typeof(ReferenceAttribute));
                if (reference != null && reference.Name == null) {
                    reference.Name = prop.Name;
                }
                // A primary-key property gets a nameless reference, replacing any
                // ReferenceAttribute; FillLevel turns a nameless reference into an id node
                // directly under the level root.
                if(Attribute.GetCustomAttribute(prop, typeof(Realms.PrimaryKeyAttribute)) != null) {
                    reference = new ReferenceAttribute();
                }
                // Null values are skipped, so every returned reference has a Value, taken from
                // ToString.
                if(reference != null && prop.CanRead) {
                    var propertyValue = prop.GetValue(data);
                    if(propertyValue != null) {
                        reference.Value = propertyValue.ToString();
                        references.Add(reference);
                    }
                }
            }
            return references;

        }
    }
    /// <summary>
    /// A node in a path tree: Fragment is one path segment, and IsId marks a segment that is an id
    /// value rather than a property or level name.
    /// </summary>
    public class DataSetId {

        public const String Wildcard = "*";
        public bool IsId { get; set; }
        public String Fragment { get; set; } = Wildcard;
        /// <summary>
        /// Uses the path-based equality below, so two children with the same fragment under one
        /// parent collapse into one entry.
        /// </summary>
        private HashSet<DataSetId> Childs { get; set; } = new HashSet<DataSetId>();
        public DataSetId Parent { get; set; }
        public DataSetId(String fragment, bool isId = false) {
            this.Fragment = fragment;
            this.IsId = isId;
         } 

        public string ToExtendedString() {
            var str = new StringBuilder();
            foreach(var id in this.Bottom().Flattern()) {
                str.Append(id).Append(";");
            }
            return str.ToString();
        }

        /// <summary>
        /// Builds the path from the root down, e.g. node 7 under Group under root Users gives
        /// "/Users/Group/7".
        /// </summary>
        public override string ToString() {
            var str = "/" + this.Fragment;
            if (this.Parent != null) {
                str = Parent?.ToString() + str;
            }
            return str;
        }
        /// <summary>
        /// Parent is set first because the hash is taken from the full path, and the set stores the
        /// child under the hash its path has at insertion.
        /// </summary>
        public void AddChild (DataSetId child) {
            child.Parent = this;
            this.Childs.Add(child);
        }
        /// <summary>
        /// Hash and equality both come from ToString, so distinct nodes with the same path count as
        /// equal, and a node's hash changes when any ancestor link changes.
        /// </summary>
        public override int GetHashCode() {
            return this.ToString().GetHashCode();
        }
        public override bool Equals(object obj) {
            return obj is DataSetId id && id.GetHashCode() == this.GetHashCode();
        }
        /// <summary>
        /// Collects this node and every descendant in pre-order; nodes with the same path appear
        /// once.
        /// </summary>
        public HashSet<DataSetId> Flattern () {
            var result = new HashSet<DataSetId> { this };
            foreach(var child in this.Childs) {
                foreach(var subChilds in child.Flattern()) {
                    result.Add(subChilds);
                }
            }
            return result;
        }

        /// <summary>
        /// Acts only when the fragments match. A child of the other tree whose path is not present
        /// is added as is and keeps its own Parent. A child whose path is already present is merged
        /// into every existing child, and each of those merges does nothing unless its fragments
        /// match.
        /// </summary>
        public DataSetId Merge(DataSetId dataSetId) {
            if(dataSetId != null) {
                if(this.Fragment == dataSetId.Fragment) {
                    foreach(var child in dataSetId.Childs) {
                        if(!this.Childs.Add(child)) {
                            foreach(var myChild in this.Childs) {
                                myChild.Merge(child);
                            }
                        }
                    }
                }
            }
            return this;
        }

        /// <summary>
        /// Collects the fragments of IsId nodes in pre-order: this node first, then each child's
        /// subtree.
        /// </summary>
        public List<String> GetIds() {
            var result = new List<String>();
            if (this.IsId) {
                result.Add(Fragment);
            }
            foreach (var child in this.Childs) {
                result.AddRange(child.GetIds());
            }
            return result;
        }

        public void Log() {
            Console.WriteLine(this.ToString());
            foreach(var child in this.Childs) {
                child.Log();
            }
        }

        /// <summary>
        /// Starts from the root whichever node it is called on; the root's id children are matched
        /// against the property "Id".
        /// </summary>
        public IQueryable<T> BuildQuery<T>(Realms.Realm realm) where T : Realms.RealmObject, IData {
            var root = this.Parent;
            var child = this;
            while(root != null) {
                child = root;
                root = child.Parent;
            }
            var query = new RealmQueryBuilder<T>().Where(child.BuildQuery<T>("Id")).Build(realm);
            Console.WriteLine("DataSetId: " + this.ToString() + "; Query: "+ query?.ToString());
            return query;
        }

        /// <summary>
        /// Trace: root Users has id child 42, and 42 has child Group with id child 7. Group
        /// recurses with property name Group, where 7 gives In("Group", ["7"]); at the root this is
        /// joined with And to In("Id", ["42"]).
        /// </summary>
        RealmQueryBuilder<T> BuildQuery <T>(string propertyName) where T : Realms.RealmObject, IData {
            var queryBuilder = new RealmQueryBuilder<T>();
            var ids = new List<string> { };
            foreach (var child in this.Childs) {
                // An id child adds its fragment as a value for propertyName, and its own children
                // become conditions named after their fragments; a non-id child becomes a
                // condition named after itself.
                if (child.IsId) {
                    ids.Add(child.Fragment);
                    foreach(var subChild in child.Childs) {
                        queryBuilder.And(subChild.BuildQuery<T>(subChild.Fragment));
                    }
                } else {
                    queryBuilder.And(child.BuildQuery<T>(child.Fragment));
                }
            }
            if(ids.Count > 0) {
                queryBuilder.And().In(propertyName, ids, false);
            }
            
            return queryBuilder;
        }

        /// <summary>
        /// Finds the first node in the whole tree whose fragment equals name and returns its first
        /// IsId child; returns null when either is missing.
        /// </summary>
        public DataSetId FindIdFor(string name) {
            return Root().Flattern().Where(x => string.Equals(x.Fragment, name)).FirstOrDefault()?.Childs?.Where(x => x.IsId)?.FirstOrDefault();
        }

        public DataSetId Find(string name) {
            return Root().Flattern().Where(x => string.Equals(x.Fragment, name)).FirstOrDefault();
        }
        /// <summary>
        /// Returns the last node that Flattern yields; FillTemplate relies on it to get the leaf of
        /// the chain it built.
        /// </summary>
        public DataSetId Bottom() {
            return this.Flattern().LastOrDefault();
        }
        public DataSetId Root() {
            if(this.Parent != null) {
                return this.Parent.Root();
            }
            return this;
        }
    }

    /// <summary>
    /// A chain of level names linked both ways, where IsIdTemplate marks a level that holds an id;
    /// equality and hashing use the slash path, as in DataSetId.
    /// </summary>
    public class DataSetTemplate{
        public String Level { get; set; }
        public bool IsIdTemplate { get; set; }
        public DataSetTemplate ParentLevel { get; private set; }
        private DataSetTemplate _childLevel;
        public DataSetTemplate ChildLevel {
            get {
                return _childLevel;
            }
            // Setting a child also points its ParentLevel back here, which ToString and RootLevel
            // need to walk upward.
            set {
                _childLevel = value;
                _childLevel.ParentLevel = this;
            }
        }
        public DataSetTemplate(String level, bool isIdTemplate = false) {
            this.Level = level;
            this.IsIdTemplate = isIdTemplate;
        }
        public override string ToString() {
            string str = "/" + this.Level;
            if(this.ParentLevel != null) {
                str = ParentLevel?.ToString() + str;
            }
            return str;
        }

        public override int GetHashCode() {
            return this.ToString().GetHashCode();
        }
        public override bool Equals(object obj) {
            return obj is DataSetTemplate template && template.GetHashCode() == this.GetHashCode();
        }
        /// <summary>
        /// Walks from the root down the ChildLevel links, so the result covers the whole chain
        /// whichever level it is called on.
        /// </summary>
        public IEnumerable<DataSetTemplate> Flattern() {
            var result = new HashSet<DataSetTemplate>();
            for(var level = this.RootLevel(); level != null; level = level.ChildLevel) {
                result.Add(level);
            }
            return result;
        }

        public DataSetTemplate RootLevel() {
            var root = this;
            var parent = this.ParentLevel;
            while(parent != null) {
                root = parent;
                parent = root.ParentLevel;
            }
            return root;
        }

        public DataSetTemplate BottomLevel() {
            var result = this;
            while(result.ChildLevel != null) {
                result = result.ChildLevel;
            }
            return result;
        }

        public void Log() {
            Console.WriteLine(this.ToString());
            this.ChildLevel?.Log();
        }
    }

    public static class DataTemplateExtension{
        /// <summary>
        /// Builds the tree bottom-up. Each template level becomes a node, and an id at the same
        /// index becomes an IsId child of that node. The tree built so far hangs under that id
        /// node, or under the level node when there is no id.
        /// </summary>
        public static DataSetId FillTemplate(this DataSetTemplate template, params String[] ids) {
            // Reverses the root-to-bottom chain, so index 0 is the bottom level and ids are
            // matched to levels starting from the bottom.
            var levels = template.Flattern().Reverse().ToList();
            DataSetId result = null;
            var links = new List<KeyValuePair<DataSetId, DataSetId>>();
            // Runs only when there are more ids than levels; these leading ids form a chain in
            // which each later id becomes the parent of the previous one.
            for(var i = 0; ids != null && i < ids.Length - levels.Count; i++) {
                if(ids[i] != null) {
                    var child = new DataSetId(ids[i], true);
                    if(result == null) {
                        result = child;
                    } else {
                        Link(links, child, result);
                        result = child;
                    }
                }
            }
            for(var i = 0; i < levels.Count; i++) {

                
                var templ = levels[i];
                var dataLevel = new DataSetId(templ.Level, templ.IsIdTemplate);
                DataSetId child = dataLevel;
                // Trace for template /Users/Posts with ids ("p1", "u1"): at i = 0, Posts gets id
                // p1; at i = 1, Users gets id u1 and Posts is linked under u1, giving
                // /Users/u1/Posts/p1.
                if(ids != null && ids.Length > i && ids[i] != null) {
                    var child1 = new DataSetId(ids[i], true);
                    Link(links, dataLevel, child1);
                    child = child1;
                }
                if(result != null) {
                    Link(links, child, result);
                }
                result = dataLevel;
               
            }
            // AddChild runs only after Link has set every Parent, so each child enters its
            // parent's set with the hash of its final path.
            foreach(var link in links) {
                link.Key.AddChild(link.Value);
            }
            return result.Bottom();
        }

        /// <summary>
        /// Sets Parent at once so paths are complete, but records the link to insert into the
        /// parent's child set later.
        /// </summary>
        private static void Link(List<KeyValuePair<DataSetId, DataSetId>> links, DataSetId parent, DataSetId child) {
            child.Parent = parent;
            links.Add(new KeyValuePair<DataSetId, DataSetId>(parent, child));
        }




        /// <summary>
        /// The new tree's root is named after this level only; parent levels are not included.
        /// </summary>
        public static DataSetId FillLevel(this DataSetTemplate template, params ReferenceAttribute[] references) {
            return FillLevel(new DataSetId(template.Level), references);
        }

        /// <summary>
        /// A named reference adds a Name node under root and, when it has a Value, a non-id value
        /// node under that. A nameless reference adds its Value directly as an id node. The deepest
        /// new node is then filled with the remaining references of other names, so each order of
        /// names gets its own branch: A=1 and B=2 under Users give /Users/A/1/B/2 and
        /// /Users/B/2/A/1.
        /// </summary>
        static DataSetId FillLevel(this DataSetId root, ReferenceAttribute[] references) {
            if(references == null || references.Length == 0) {
                return root;
            }
            foreach (var reference in references) {
                var child = root;
                DataSetId nameId = null;
                if (reference.Name != null) {
                    child = new DataSetId(reference.Name);
                    nameId = child;
                    root.AddChild(nameId);
                }
                if (reference.Value != null) {
                    nameId = new DataSetId(reference.Value, reference.Name == null);
                    child.AddChild(nameId);
                }
                if (nameId != null) {
                    // Nameless references are left out here, so id values appear only directly
                    // under the level root.
                    nameId.FillLevel(references.Where(x => x.Name != null && !Object.Equals(x.Name, reference.Name)).ToArray());
                }
            }
            return root;
        }





        /// <summary>
        /// Works on a deep copy of the whole chain, so the original template is unchanged. Levels
        /// are appended in reverse, e.g. ("a", "b") under /X gives /X/b/a. Returns the new bottom
        /// level, or the copy's bottom when no levels are given.
        /// </summary>
        public static DataSetTemplate CreateTemplateByAppendingLevels(this DataSetTemplate dataSetTemplate, params String[] levels) {
            var template = dataSetTemplate.RootLevel().Copy().BottomLevel();
            if (levels != null) {
                foreach (var level in levels.Reverse()) {
                    var newLevel = new DataSetTemplate(level);
                    template.ChildLevel = newLevel;
                    template = newLevel;
                }
            }
            return template;
            
        }

        /// <summary>
        /// Copies the chain in the same way, then appends one IsIdTemplate level and returns it.
        /// </summary>
        public static DataSetTemplate CreateTemplateByAppendingIdTemplate(this DataSetTemplate dataSetTemplate, string idTemplate) {
            var template = dataSetTemplate.RootLevel().Copy().BottomLevel();
            var idLevel = new DataSetTemplate(idTemplate, true);
            template.ChildLevel = idLevel;
            return idLevel;
        }

        /// <summary>
        /// Copies this level and every level below it; the ChildLevel setter links each copied
        /// child to its copied parent, and the top copy has no ParentLevel.
        /// </summary>
        public static DataSetTemplate Copy(this DataSetTemplate dataSetTemplate) {
            var template = new DataSetTemplate(dataSetTemplate.Level, dataSetTemplate.IsIdTemplate);
            if (dataSetTemplate.ChildLevel != null) {
                template.ChildLevel = dataSetTemplate.ChildLevel.Copy();

            }
            return template;
        }
    }

    /// <summary>
    /// A null Name marks a reference whose Value is an id; Value holds a property value as text.
    /// </summary>
    public class ReferenceAttribute: Attribute {
        public string Name { get; set; }
        public string Value { get; set; }
        internal ReferenceAttribute (string name = null) {
            this.Name = name;
        }

        
    }
}
