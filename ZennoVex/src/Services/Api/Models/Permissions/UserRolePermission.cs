/*
 * Turns role strings of the form "KEY=number" into nine long values. A key that is missing or
 * malformed leaves its value at 0.
 */
using System;
using System.Collections.Generic;

namespace ZennoVex.Services.Api.Models.Permissions
{
    public class UserRolePermission
    {
        public long U { get; private set; }

        public long P { get; private set; }

        public long O { get; private set; }

        public long GA { get; private set; }

        public long HT { get; private set; }

        public long L { get; private set; }

        public long TM { get; private set; }

        public long C { get; private set; }

        public long KB { get; private set; }

        public UserRolePermission(List<string> roles)
        {
            // Only null is rejected here; an empty list passes and gives all zeros.
            if (roles == null)
            {
                throw new ArgumentException("Empty user roles");
            }

            GetRoleValueU(roles);
        }

        private void GetRoleValueU(List<string> roles)
        {
            var dict = new Dictionary<string, long>();

            long val = 0;

            foreach (var r in roles)
            {
                // "U=5" splits into "U" and "5" and is kept. "U=5=6" gives three parts and "U=x"
                // fails TryParse, so both are skipped. A null element throws here.
                string[] c = r.Split('=');

                if (c.Length == 2 && long.TryParse(c[1], out val))
                {
                    // Dictionary.Add throws ArgumentException on a repeated key, so ["U=1","U=2"]
                    // fails the constructor.
                    dict.Add(c[0], val);
                }
            }

            // Key lookups are case-sensitive, so "o=3" is ignored, and keys other than these nine
            // are dropped.
            O = dict.ContainsKey("O") ? dict["O"] : 0;
            P = dict.ContainsKey("P") ? dict["P"] : 0;
            C = dict.ContainsKey("C") ? dict["C"] : 0;
            U = dict.ContainsKey("U") ? dict["U"] : 0;
            GA = dict.ContainsKey("GA") ? dict["GA"] : 0;
            HT = dict.ContainsKey("HT") ? dict["HT"] : 0;
            L = dict.ContainsKey("L") ? dict["L"] : 0;
            TM = dict.ContainsKey("TM") ? dict["TM"] : 0;
            KB = dict.ContainsKey("KB") ? dict["KB"] : 0;
        }
    }
}
