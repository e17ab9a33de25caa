/*
 * Bundles a resource identifier, its size and its byte array into one read-only record whose
 * getters return exactly what the constructor was given.
 */
using System;
namespace App.Nodes {
   	internal class AssetEntry {
   		internal AssetEntry(string uri, SizeInfo size, byte[] data) {
   			this.uri = uri;
   			this.size = size;
   			this.data = data;
   		}
   		internal string Uri {
   			get {
    				return uri;
   			}
   		}
   		internal SizeInfo Size {
   			get {
    				return size;
   			}
   		}
   		[System.Runtime.CompilerServices.SpecialName]
   		internal byte[] GetData() {
   			return data;
   		}
   		private readonly string uri;
   		private readonly SizeInfo size;
   		private readonly byte[] data;
   	}
}
