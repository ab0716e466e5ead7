/*
 * Keeps a static map from an Entity to an array of node name strings. Both addTrigger overloads
 * replace any existing entry for the same entity. clearDictionary empties the whole map.
 * callTrigger returns at once for an entity that has no entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DaldeRio.engineCore.objects;

namespace DaldeRio.engineCore.utils
{
    public class TriggerManager
    {
        private static Dictionary<Entity, String[]> _triggerDictionary = new Dictionary<Entity, String[]>();

        public static void clearDictionary()
        {
            _triggerDictionary.Clear();
        }

        public static void addTrigger(Entity triggerObj, List<String> triggerNodes)
        {
            // ToArray makes a copy here, so later changes to the list are not seen; the array
            // overload stores the caller's array itself.
            if(_triggerDictionary.ContainsKey(triggerObj)) _triggerDictionary[triggerObj] = triggerNodes.ToArray();
            else _triggerDictionary.Add(triggerObj, triggerNodes.ToArray());
        }

        public static void addTrigger(Entity triggerObj, String[] triggerNodes)
        {
            if (_triggerDictionary.ContainsKey(triggerObj)) _triggerDictionary[triggerObj] = triggerNodes;
            else _triggerDictionary.Add(triggerObj, triggerNodes);
        }

        public static void callTrigger(Entity triggerObj)
        {
            if (!_triggerDictionary.ContainsKey(triggerObj)) return;

            String[] nodes = _triggerDictionary[triggerObj];
            int len = nodes.Length;
        }
    }
}
