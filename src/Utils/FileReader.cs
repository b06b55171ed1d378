/*
 * Reads files one at a time from a queue on a single persistent component. ReadText and ReadBytes
 * only append a request to a static list. Update starts the Read coroutine for the next request
 * whenever none is running. Read fetches paths containing "://" through WWW and other paths
 * through System.IO, hands the text or bytes to the request's response, and reports failures
 * through OnFileReadFailed. It then removes the request and clears the busy flag so the next
 * request can start.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.IO;
using System;

namespace TeltaNix.Utils
{
    public class FileReadRequest
    {
        public string parentPath;       // parent folder
        public string fileName;         // file name
        public IFileReadResponse response;     // result after finished reading
        /// <summary>
        /// Read compares this against typeof(string) and typeof(byte[]); any other Type gets
        /// neither callback on success.
        /// </summary>
        public Type type;               // file type -> text or bytes
    }
    public class FileReader : Singleton<FileReader>
    {

        /// <summary>
        /// The list is static, so queued requests outlive the component instance, but they are only
        /// served while an instance runs Update.
        /// </summary>
        static List<FileReadRequest> requests = new List<FileReadRequest>();

        bool isReady;
        int nextItem;
        /// <summary>
        /// Stays set for the whole Read coroutine, across the download yield, so Update never
        /// starts a second read alongside it.
        /// </summary>
        bool requesting;
        protected override void Awake()
        {
            base.Awake();
            isReady = true;
        }

        void Update()
        {
            if (requests.Count > 0 && !requesting)
            {
                FileReadRequest request = FetchRequest();
                if (request != null)
                    StartCoroutine(Read(request));
            }
        }

        public bool IsReady()
        {
            return isReady;
        }

        // Queue reading of a text file
        public void ReadText(string parentPath, string fileName, IFileReadResponse response)
        {
            AddRequest(parentPath, fileName, response, typeof(string));
        }

        // Queue reading of a binary file
        public void ReadBytes(string parentPath, string fileName, IFileReadResponse response)
        {
            AddRequest(parentPath, fileName, response, typeof(byte[]));
        }

        void AddRequest(string parentPath, string fileName, IFileReadResponse response, Type type)
        {
            FileReadRequest readRequest = new FileReadRequest();
            readRequest.parentPath = parentPath;
            readRequest.fileName = fileName;
            readRequest.response = response;
            readRequest.type = type;
            requests.Add(readRequest);
        }

        FileReadRequest FetchRequest()
        {
            for (int i = 0; i < requests.Count; i++)
            {
                // nextItem walks the list round-robin and wraps because removals shrink the list:
                // with three requests and nextItem at 3, it resets to 0 and the first request is
                // returned.
                if (nextItem >= requests.Count)
                {
                    nextItem = 0;
                }

                FileReadRequest request = requests[nextItem];

                if (request != null)
                {
                    nextItem++;
                    return request;
                }
            }

            return null;
        }

        IEnumerator Read(FileReadRequest readRequest)
        {
            requesting = true;

            // A rooted fileName makes Path.Combine return fileName alone, discarding parentPath.
            string filePath = Path.Combine(readRequest.parentPath, readRequest.fileName);

            if (filePath.Contains("://"))
            {
                WWW www = new WWW(filePath);
                yield return www;

                if (!string.IsNullOrEmpty(www.error))
                {
                    // A failed download is reported as failed, not as the text or bytes it got
                    Debug.LogError("Cannot download file [" + filePath + "]: " + www.error);
                    if (readRequest.response != null)
                    {
                        readRequest.response.OnFileReadFailed(filePath);
                    }
                }
                else if (readRequest.response != null)
                {
                    if (readRequest.type == typeof(string))
                    {
                        readRequest.response.OnFileRead(www.text);
                    }
                    else if (readRequest.type == typeof(byte[]))
                    {
                        readRequest.response.OnFileRead(www.bytes);
                    }
                }
                // The download is disposed on every outcome, error or success.
                www.Dispose();
            }
            else
            {
                if (File.Exists(filePath))
                {
                    // When no response is set, an existing local file is not read at all.
                    if (readRequest.response != null)
                    {
                        try
                        {
                            if (readRequest.type == typeof(string))
                            {
                                readRequest.response.OnFileRead(File.ReadAllText(filePath));
                            }
                            else if (readRequest.type == typeof(byte[]))
                            {
                                readRequest.response.OnFileRead(File.ReadAllBytes(filePath));
                            }
                        }
                        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                        {
                            // A locked or denied file is reported, and the reads after it still run
                            Debug.LogError("Cannot read file [" + filePath + "]: " + e.Message);
                            readRequest.response.OnFileReadFailed(filePath);
                        }
                    }
                }
                else
                {
                    // A missing local file is logged and reported to the response as failed
                    Debug.LogError("Cannot find file [" + filePath + "]");
                    if (readRequest.response != null)
                    {
                        readRequest.response.OnFileReadFailed(filePath);
                    }
                }
            }

            // The request is removed only after its callback has run, so it is still in the list
            // while its response executes.
            RemoveRequest(readRequest);

            // The flag is cleared last, and the next request is picked up on a later Update.
            requesting = false;
        }

        void RemoveRequest(FileReadRequest readRequest)
        {
            requests.Remove(readRequest);
        }
    }
}
