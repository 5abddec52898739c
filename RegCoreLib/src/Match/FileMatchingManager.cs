using RegCoreLib.Match;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace RegCoreLib.Match
{
	/// <summary>
	/// This class is to hide the use of FileMatchingContext <br/>
	/// and FileMatchingInfo <br/>
	/// 
	/// </summary>
	
	public class FileMatchingManager
	{

		/// the matching method based on one hash algorithm
		private BgWorkerHashAlgorithmFileMatchingAdapter hashStrategy;

		/// the matching method performing byte by byte match
		private BgWorkerByteByByteFileMatchingAdapter byteStrategy;

		/// the file retriever
		private FileUtil fileUtil;

		/// singleton, the unique instance of this class
		private static FileMatchingManager instance;

		/// <summary>
		/// private constructor
		/// </summary>
		private FileMatchingManager()
		{
			// Both adapters and the file retriever are created once and reused by every call, so
			// their stop flags and workers persist between runs.
			hashStrategy = new BgWorkerHashAlgorithmFileMatchingAdapter();
			byteStrategy = new BgWorkerByteByByteFileMatchingAdapter();
			fileUtil = new FileUtil();
			
		}

		/// <summary>
		/// Gets the instance of FileMatchingManager
		/// </summary>
		/// <returns> the only instance of FileMatchingManager</returns>
		public static FileMatchingManager GetInstance() {
			// Created lazily on first use, and the same object is returned afterwards.
			if (instance == null) {
				instance = new FileMatchingManager();
			}

			return instance;
		}
        /// <summary>
        /// stop matching procedure with given type
        /// </summary>
		public void StopFileMatching(Enum type) {
			// Any type other than ByteByByte, MD5 and SHA1 included, stops the hash adapter.
			if (FileMatchingType.FileMatching.ByteByByte.Equals(type)) {
				byteStrategy.StopFileMatching = true;
			}
			else {
				hashStrategy.StopFileMatching = true;
			}
		}
        /// <summary>
        /// change the flag StopFileMatching in both strategies to true
        /// </summary>
		public void StopFileMatching(){
			byteStrategy.StopFileMatching = true;
			hashStrategy.StopFileMatching = true;
		}

        /// set flag StopSearching in FileUtil to true
		public void StopFileRetrieving() { 
			fileUtil.StopSearching =true;
		}
        /// <summary>
        ///  Produce the all files in given directory
        /// </summary>
        /// <returns>a list containing all the paths of files</returns>
		public List<String> RetrieveFilesFromDirectory(String dir){
			// The stop flag is cleared first, so an earlier StopFileRetrieving call does not cut
			// this search short.
			fileUtil.StopSearching=false;
			fileUtil.RetrieveAllFilesFromDirectory(dir);
			return fileUtil.RetrieveAllFilesFromDirectory(dir);
		}
		/// <summary>
		/// To find duplicate files in the file system. <br/>
		///
		/// The size of the candidates can be large, so this method
		/// should be run in a background thread to keep the GUI responsive
		/// </summary>
		/// <param name="candidates">a list containing possible files to find duplicates</param>
		/// <param name="type"> one of {type=FileMatchingType.FileMatching.ByteByByte, 
		/// FileMatchingType.FileMatching.MD5, FileMatchingType.FileMatching.SHA1,
		/// FileMatchingType.FileMatching.FileLength, FileMatchingType.FileMatching.ByName}</param>
		/// <returns>a list of lists containing duplicate files</returns>
		public List<List<string>> FindDuplicateFiles(List<String> candidates, Enum type) {

			// Stays null when type is none of the FileMatching values.
			List<List<string>> list = null;
			if (FileMatchingType.FileMatching.ByteByByte.Equals(type)) {
				// The flag is reset before each run so a stop request from a previous run does not
				// carry over.
				byteStrategy.StopFileMatching = false;
				list = byteStrategy.FindMatchingFiles(candidates);
			}
			else if (FileMatchingType.FileMatching.MD5.Equals(type)) {
				hashStrategy.StopFileMatching = false;
				// A new provider is assigned on every call. The shared hash adapter uses whichever
				// algorithm was set last.
				hashStrategy.HashComputingAlgorithm = new MD5CryptoServiceProvider();
				list = hashStrategy.FindMatchingFiles(candidates);
			}
			else if (FileMatchingType.FileMatching.SHA1.Equals(type)) {
				hashStrategy.StopFileMatching = false;
				hashStrategy.HashComputingAlgorithm = new SHA1CryptoServiceProvider();
				list = hashStrategy.FindMatchingFiles(candidates);
			}
			else if (FileMatchingType.FileMatching.FileLength.Equals(type)) {
				list = candidates.GroupBy(file => new FileInfo(file).Length).Select(group => group.ToList()).ToList();
			}
			else if (FileMatchingType.FileMatching.ByName.Equals(type)) {
				list = candidates.GroupBy(file => Path.GetFileName(file), StringComparer.OrdinalIgnoreCase)
					.Select(group => group.ToList()).ToList();
			}
			return list;
		}
		/// <summary>
		/// set BgWorker to underlying strategy
		/// </summary>
		public void SetBgWorker( Enum type, BackgroundWorker worker) {
			// The worker must go to the adapter that FindDuplicateFiles will use. ByteByByte goes
			// to the byte adapter, and every other type goes to the hash adapter.
			if (FileMatchingType.FileMatching.ByteByByte.Equals(type)) {
                Console.WriteLine("FileMatchingType.FileMatching.ByteByByte");
				byteStrategy.SetBgWorker(worker);
			}
			else {
                Console.WriteLine("FileMatchingType.FileMatching.Other");
				hashStrategy.SetBgWorker(worker);
			}
		}
        /// <summary>
        /// To test whether two given path refer to two identical files
        /// </summary>
		public bool isTwoFileMatch(String path1, String path2, Enum type) {
			// Builds fresh adapters, independent of the shared ones, their stop flags and their
			// workers. An unrecognised type returns false.
			if (FileMatchingType.FileMatching.ByteByByte.Equals(type)) {
				ImplByteByByteFileMatching adapter = new ImplByteByByteFileMatching();
				return adapter.Match(path1, path2);
			}
			else if (FileMatchingType.FileMatching.MD5.Equals(type)) {
				ImplHashAlgorithmFileMatching adapter=new ImplHashAlgorithmFileMatching();
				adapter.Algorithm = new MD5CryptoServiceProvider();
				return adapter.Match(path1, path2);
			}
			else if (FileMatchingType.FileMatching.SHA1.Equals(type)) {
				ImplHashAlgorithmFileMatching adapter = new ImplHashAlgorithmFileMatching();
				adapter.Algorithm = new SHA1CryptoServiceProvider();
				return adapter.Match(path1, path2);
			}
			return false;
		}
	}
}
