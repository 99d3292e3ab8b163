/*
 * Attribute that carries a Russian display name for any target and returns it from both Value and
 * ToString.
 */
using System;

namespace rallaLin
{
    [AttributeUsage(AttributeTargets.All)]
    public class RussianNameAttribute : Attribute
    {
        private readonly string _russianName;

        public RussianNameAttribute(string russianName)
        {
            _russianName = russianName;
        }

        public string Value => _russianName;

        public override string ToString()
        {
            return _russianName;
        }
    }
}
