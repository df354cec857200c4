/*
 * Pairs an id with a display name so templates can show an object through a .Name placeholder.
 */
using System;

namespace BelriZo.Business.Templates
{
    public class NamedData
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
