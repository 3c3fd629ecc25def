/*
 * Computes a CRC-32 checksum over a byte range, using a 256-entry lookup table built once in the
 * static constructor.
 */
using UnityEngine;

public class CRC32Encoder{
	private static int[] CRC32_ENCODING_TABLE;
	
	static CRC32Encoder(){
		CRC32_ENCODING_TABLE = new int[256];
		
		for(int i = 0; i < 256; i++){
			int tmp = i;
			int x = 8; while(--x >= 0) {
				if((tmp & 1) != 0) {
					tmp = (int) (0xedb88320L ^  (tmp >> 1 & 0x7fffffff));
				} else {
					// Masking off the sign bit makes the arithmetic shift of a signed int behave
					// as a logical one.
					tmp = (tmp >> 1) & 0x7fffffff;
				}
			}
			CRC32_ENCODING_TABLE[i] = tmp;
		}
	}
	
	public static int Encode(byte[] data, int offset, int length) {
		// A length running past the array end is clamped, so reading stops at the last byte.
		int last = Mathf.Min(offset + length, data.Length);
		
		int tmp = -1; 
		while (offset < last) {
			tmp = CRC32_ENCODING_TABLE[(tmp ^ data[offset++]) & 0xff] ^ (tmp >> 8 & 0xffffff);
		}
		return (int)(tmp ^ 0xffffffffL);
	}
}
