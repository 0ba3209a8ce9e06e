// Replacement of Behave's asset model (Behave.Assets): a library of collections of trees, each
// tree a list of components, parsed from the library data that a generated library embeds.
// The data is text, one entry a line: "collection NAME", "tree NAME" (in the last collection),
// "component ID KIND NAME" (in the last tree, ids counting from 0).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Behave.Assets
{
    public interface IBehaveAsset
    {
        byte[] Data { get; set; }
    }

    public class Library
    {
        public List<Collection> Collections { get; } = new List<Collection>();

        public static Library LoadFromData(byte[] data)
        {
            var library = new Library();
            using var reader = new StringReader(Encoding.UTF8.GetString(data));
            for (string line; (line = reader.ReadLine()) != null;)
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                switch (words[0])
                {
                    case "collection" when words.Length == 2:
                        library.Collections.Add(new Collection(words[1]));
                        break;
                    case "tree" when words.Length == 2 && library.Collections.Count > 0:
                        library.Collections[^1].Trees.Add(new Tree(words[1]));
                        break;
                    case "component" when words.Length == 4 && library.Collections.Count > 0 && library.Collections[^1].Trees.Count > 0:
                        List<Component> components = library.Collections[^1].Trees[^1].Components;
                        if (int.Parse(words[1]) != components.Count)
                            throw new InvalidDataException("Component " + words[1] + " is out of order: " + line);
                        components.Add(new Component(components.Count, words[2], words[3]));
                        break;
                    default:
                        throw new InvalidDataException("Not library data: " + line);
                }
            }
            return library;
        }
    }

    public class Collection
    {
        public Collection(string name) => Name = name;
        public string Name { get; }
        public List<Tree> Trees { get; } = new List<Tree>();
    }

    public class Tree
    {
        public Tree(string name) => Name = name;
        public string Name { get; }
        public List<Component> Components { get; } = new List<Component>();
    }

    public class Component
    {
        public Component(int id, string kind, string name)
        {
            ID = id;
            Kind = kind;
            Name = name;
        }

        public int ID { get; }
        public string Kind { get; }
        public string Name { get; }
    }
}
