/*
 * Defines permission codes as public static long bit masks in three groups, UT, P and M, to be
 * combined with | and tested with &. Every value except P951 sets a single bit. Bits repeat across
 * groups: 0x01 alone is UT100, P101, P401, P801, P1301, P701, M001 and M037. So a code only means
 * something when tested against a mask of its own family. The fields are not readonly, so any code
 * may reassign them.
 */
namespace ZennoVex.Services.Utilities.Permissions {
	public static class Permissions {

		#region Unassigned codes ranges

		#region UT

		public static long UT100 = 0x01;
		public static long UT200 = 0x02;
		public static long UT300 = 0x04;
		public static long UT400 = 0x08;
		public static long UT500 = 0x10;
		public static long UT550 = 0x20;
		public static long UT700 = 0x80;
		public static long UT750 = 0x100;
		public static long UT800 = 0x200;
		public static long UT810 = 0x100000;
		public static long UT825 = 0x10000;
		public static long UT850 = 0x20000;
		public static long UT900 = 0x400;
		public static long UT910 = 0x200000;
		public static long UT930 = 0x20000000;
		public static long UT931 = 0x40000000;
		public static long UT1300 = 0x8000;
		public static long UT1810 = 0x8000000;
		public static long UT1800 = 0x4000000;
		/// <summary>
		/// UT1900 is 0x200000000, bit 33, past the 32-bit int range, which is why these codes need
		/// long.
		/// </summary>
		public static long UT1900 = 0x200000000;
		public static long UT1910 = 0x400000000;
		public static long UT1920 = 0x800000000;
		public static long UT2000 = 0x1000000000;
		public static long UT2050 = 0x2000000000;


		#endregion

		#region P

		/// <summary>
		/// P125, P2055 and P812 are all 0x00010000, and P205 equals P405 at 0x10, so one set bit
		/// passes a test for each of them.
		/// </summary>
		public static long P101 = 0x01;
		public static long P108 = 0x20;
		public static long P125 = 0x00010000;
		public static long P131 = 0x400000;
		public static long P205 = 0x10;
		public static long P2051 = 0x8000; // view News topics
		public static long P2055 = 0x00010000; // Can comment News topics
		public static long P401 = 0x01;
		public static long P402 = 0x02;
		public static long P403 = 0x04;
		public static long P404 = 0x08;
		public static long P405 = 0x10;
		public static long P408 = 0x80;
		public static long P510 = 0x00020000;
		public static long P1301 = 0x01;
		public static long P1302 = 0x02;
		public static long P1303 = 0x04;
		public static long P1304 = 0x0010;
		public static long P801 = 0x01;
		public static long P802 = 0x02;
		public static long P803 = 0x04;
		public static long P804 = 0x08;
		public static long P805 = 0x10;
		public static long P811 = 0x8000;
		public static long P812 = 0x00010000;
		public static long P813 = 0x100000;
		public static long P814 = 0x200000;
		public static long P820 = 0x00020000;
		public static long P815 = 0x1000000;
		public static long P816 = 0x4000000;
		public static long P817 = 0x08000000;
		public static long P818 = 0x10000000;
		public static long P819 = 0x20000000;
		public static long P901 = 0x040;
		public static long P902 = 0x080;
		/// <summary>
		/// P951 holds two bits, 0x100 and 0x200: with only 0x200 set, (mask &amp; P951) != 0 is
		/// true but (mask &amp; P951) == P951 is false.
		/// </summary>
		public static long P951 = 0x0100 | 0x0200;
		public static long P952 = 0x0200;

		public static long P701 = 0x01;



		#endregion

		#region M

		public static long M001 = 0x01;
		public static long M002 = 0x02;
		public static long M003 = 0x04;
		public static long M004 = 0x08;
		public static long M005 = 0x10;
		public static long M010 = 0x20;
		public static long M011 = 0x40;
		public static long M012 = 0x80;
		public static long M013 = 0x100;
		public static long M014 = 0x200;
		public static long M015 = 0x400;
		public static long M016 = 0x800;
		public static long M017 = 0x1000;
		public static long M018 = 0x2000;
		public static long M019 = 0x4000;
		public static long M020 = 0x8000;
		public static long M021 = 0x10000;
		/// <summary>
		/// M037 reuses bit 0x01, the same as M001.
		/// </summary>
		public static long M037 = 0x01;

		#endregion

		#endregion Unassigned codes ranges

	}
}
