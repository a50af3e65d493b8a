/*
 * Shared constants: a suffix string and a maximum cell count.
 */
using UnityEngine;
namespace MapEditor
{
    public class Config 
    {
        public const string SUFFIX = "eld";
        public const int MAX_CELL = 12;
    }
}
