// A plain stand-in for Unity's Resources: config text is read from the copied Resources folder,
// and the form prefabs, which are not written, are built from their scripts' serialized fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>
        /// Each row template and the parent whose children its pool counts.
        /// </summary>
        private static readonly Dictionary<string, string> TemplateParents = new Dictionary<string, string>
        {
            { "trumpItem", "trumpItemParent" },
            { "trumpLinkItem", "trumpLinkParent" },
            { "_trumpList", "_trumpListParent" },
            { "EquipmentBar", "BarParenTransform" },
            { "_cell", "_cellParent" },
        };

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                // Unlike Unity, which loads an imported asset from a Resources folder, this reads
                // Resources/<path>.json beside the binary. A missing file gives null, as Unity
                // does.
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } as T : null;
            }
            string name = Path.GetFileName(path);
            Type script = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))
                .SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.Name == name && typeof(MonoBehaviour).IsAssignableFrom(t));
            if (script == null)
            {
                return null;
            }
            // No prefab is read. The object is built from the first MonoBehaviour type named like
            // the last part of the path, with children for its serialized object fields, and then
            // gets a Canvas and a GraphicRaycaster.
            GameObject root = Build(script, name, out Component _);
            root.Attach(new Canvas());
            root.Attach(new GraphicRaycaster());
            return root as T;
        }

        /// <summary>
        /// An object with the component, and for a script a child for each serialized field of
        /// object or component type (three for an array), built the same way.
        /// </summary>
        private static GameObject Build(Type type, string name, out Component component)
        {
            var gameObject = new GameObject(name);
            component = typeof(Transform).IsAssignableFrom(type) ? gameObject.transform
                : type == typeof(GameObject) ? null : gameObject.Attach((Component)Activator.CreateInstance(type));
            if (!(component is MonoBehaviour))
            {
                return gameObject;
            }
            ToggleGroup group = null;
            var children = new Dictionary<string, GameObject>();
            foreach (FieldInfo field in Object.Serialized(type))
            {
                Type element = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
                if (element != typeof(GameObject) && !typeof(Component).IsAssignableFrom(element))
                {
                    continue;
                }
                Array values = Array.CreateInstance(element, field.FieldType.IsArray ? 3 : 1);
                for (int i = 0; i < values.Length; i++)
                {
                    GameObject child = Build(element, field.Name, out Component part);
                    child.transform.SetParent(gameObject.transform);
                    if (part is Toggle toggle)
                    {
                        toggle.group = group ?? (group = (ToggleGroup)gameObject.Attach(new ToggleGroup()));
                    }
                    values.SetValue(part ?? (object)child, i);
                    children[field.Name] = child;
                }
                field.SetValue(component, field.FieldType.IsArray ? values : values.GetValue(0));
            }
            foreach (KeyValuePair<string, string> template in TemplateParents)
            {
                if (children.ContainsKey(template.Key) && children.ContainsKey(template.Value))
                {
                    children[template.Key].transform.SetParent(children[template.Value].transform);
                }
            }
            return gameObject;
        }
    }
}
