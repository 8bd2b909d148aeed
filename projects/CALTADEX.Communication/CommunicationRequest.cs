/*
 * Posts this request object to Url and hands the caller either a CommunicationResponse or an
 * exception through a callback. Send resets the attempt budget and calls SendRequest. SendRequest
 * clears any earlier error overlay, writes the JSON-serialized request as the POST body, then
 * reads the reply either in one piece or chunk by chunk through ReadResponse. Transport failures
 * use up TryCount and resend until it runs out. Every outcome goes through CompleteRequest, which
 * either reports straight away or shows an ExceptionPage on the panel's dispatcher that later
 * resends or reports.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Controls;
using System.Windows.Threading;
using CALTADEX.GUI;
using System.Runtime.Serialization;
using CALTADEX.JSON;
using System.Windows;
using System.Reflection;

namespace CALTADEX.Communication
{
	[Serializable]
	[DataContract]
	public class CommunicationRequest
	{
        [NonSerialized]
        public object ExceptionsPanel; // a UIElement; typed object so the contracts load with no UI runtime (headless tests)

        [NonSerialized]
        public String Url;

        /// <summary>
        /// Attempts left for the current Send. Send sets it to 5 and each transport failure takes
        /// one off, so five straight failures bring it to 0 and the error is reported instead of
        /// resent.
        /// </summary>
        int TryCount = 0;

        /// <summary>
        /// Yields the panel itself if it is a Grid, or the Grid content of a NavigationPage panel,
        /// and null otherwise. A null result makes ShowExceptionPage report the error directly.
        /// </summary>
        private Grid ExceptionGrid
        {
            get
            {
				Grid grid = ExceptionsPanel as Grid;
                if (grid == null)
                {
                    if (ExceptionsPanel is System.Windows.Navigation.NavigationPage)
                    {
						grid = (ExceptionsPanel as System.Windows.Navigation.NavigationPage).Content as Grid;
                    }
                }
                return grid;
            }
		}
		
		/// <summary>
		/// Reads the stream 500 bytes at a time, starting the next read from each completion
		/// callback until the stream ends. An exception from EndRead, Write or the next BeginRead
		/// reaches OnComplete instead of a null.
		/// </summary>
		void ReadResponse(MemoryStream ResponseBuffer, Stream ResponseStream, Action<Exception> OnComplete)
		{
			byte[] Buf = new byte[500];
			ResponseStream.BeginRead(
				Buf, 0, Buf.Length,
				delegate(IAsyncResult GetBeginReadAsyncResult)
				{
					try
					{
						int BytesRead = ResponseStream.EndRead(GetBeginReadAsyncResult);
						// A zero-byte read marks the end of the stream.
						if (BytesRead == 0)
						{
							OnComplete(null);
							return;
						}
						ResponseBuffer.Write(Buf, 0, BytesRead);
						ReadResponse(ResponseBuffer, ResponseStream, OnComplete);
					}
					catch (Exception Ex)
					{
						OnComplete(Ex);
					}
				}, null);
		}

        /// <summary>
        /// Builds the response type name from the class name, for example "LoginRequest" becomes
        /// "LoginResponse" and "Login" also becomes "LoginResponse".
        /// </summary>
        public void Send(Action<CommunicationResponse, Exception> OnComplete)
        {
            String ResponseTypeName = this.GetType().Name;
            // Replace swaps every occurrence, so "RequestListRequest" becomes
            // "ResponseListResponse".
            if (ResponseTypeName.EndsWith("Request"))
                ResponseTypeName = ResponseTypeName.Replace("Request", "Response");
            else
                ResponseTypeName += "Response";

            Type ResponseType = this.GetType().Assembly.GetType(ResponseTypeName);
            // Resetting here gives every Send, including a retry started from the exception page,
            // a fresh budget of five attempts.
            TryCount = 5;
            this.SendRequest(ResponseType, OnComplete);
        }


		void CompleteRequest(CommunicationResponse Response, Exception Exception, Action<CommunicationResponse, Exception> OnComplete)
		{
			// A success, or a failure with no panel to show it on, goes straight to the caller.
			if (Exception == null || ExceptionsPanel == null)
			{
				OnComplete(Response, Exception);
			}
			else
			{
				ShowExceptionPage(Response, Exception, OnComplete);
			}
		}

		// The overlay's code is in methods of its own, so a request sent with no panel runs without the UI runtime (a headless client or test).
		void ShowExceptionPage(CommunicationResponse Response, Exception Exception, Action<CommunicationResponse, Exception> OnComplete)
		{
			{
				((UIElement)ExceptionsPanel).Dispatcher.BeginInvoke(delegate()
				{
					// With no usable Grid there is nowhere to put the overlay, so the error is
					// reported as is.
					if (this.ExceptionGrid == null)
					{
						OnComplete(Response, Exception);
					}
					else
					{
						ExceptionPage ExPage = new ExceptionPage() { Request = this };
						// SetException accepts only a WebException, so any other error skips the
						// overlay.
						if (ExPage.SetException(Exception))
						{
							// When the page is accepted, this delegate removes the overlay and
							// then either sends again or passes the original error to the caller.
							AcceptPage.Set(ExPage,
								delegate()
								{
									this.ExceptionGrid.Children.Remove(ExPage);
									if (ExPage.CanRetry)
									{
										Send(OnComplete);
									}
									else
									{
										OnComplete(Response, Exception);
									}
								});

							this.ExceptionGrid.Children.Add(ExPage);
							// Spanning every defined row and column makes the overlay cover the
							// whole grid. A grid with no definitions has a single cell, so the
							// default span already covers it.
							if (this.ExceptionGrid.RowDefinitions.Count > 0)
							{
								Grid.SetRowSpan(ExPage, this.ExceptionGrid.RowDefinitions.Count);
							}
							if (this.ExceptionGrid.ColumnDefinitions.Count > 0)
							{
								Grid.SetColumnSpan(ExPage, this.ExceptionGrid.ColumnDefinitions.Count);
							}
						}
						else
						{
							OnComplete(Response, Exception);
						}
					}
				});
			}
		}

		/// <summary>
		/// Removes an ExceptionPage left from an earlier failure. SendRequest can run on a network
		/// callback thread during retries, so both the search and the removal are queued on the
		/// panel's dispatcher.
		/// </summary>
		void RemoveExceptionPage()
		{
			{
				((UIElement)ExceptionsPanel).Dispatcher.BeginInvoke(delegate()
				{
					ExceptionPage PrevExPage = ExceptionGrid.FindChildOfType<ExceptionPage>();

					if (PrevExPage != null)
					{
						ExceptionGrid.Dispatcher.BeginInvoke(delegate()
						{
							this.ExceptionGrid.Children.Remove(PrevExPage);
						});
					}
				});
			}
		}

		public void SendRequest(Type ResponseType, Action<CommunicationResponse, Exception> OnComplete)
		{
			// The UI is touched only when a panel is set, so a request with no panel needs no
			// dispatcher.
			if (ExceptionsPanel != null)
			{
				RemoveExceptionPage();
			}

			WebRequest Request = WebRequest.Create(new Uri(Url));
			Request.Method = "POST";
			Request.ContentType = "application/x-www-form-urlencoded";
			// The body is this request object itself, serialized to bytes and sent with a
			// form-urlencoded content type.
			Byte[] Buffer = CALTADEX.JSON.Serializer.SerializeToBytes(this, true);

			// The length is set before the request stream is opened, because the body size is
			// fixed by then.
			Request.ContentLength = Buffer.Length;
			Request.BeginGetRequestStream(
				delegate(IAsyncResult GetRqStreamAsyncResult)
				{
					Stream Stream = null;
					try
					{
						Stream = Request.EndGetRequestStream(GetRqStreamAsyncResult);
						Stream.Write(Buffer, 0, Buffer.Length);
						Stream.Close();
						Request.BeginGetResponse(
							delegate(IAsyncResult GetResponseAsyncResult)
							{
								try
								{
									WebResponse Response = Request.EndGetResponse(GetResponseAsyncResult);
									var ResponseStream = Response.GetResponseStream();
									// A seekable stream has a known Length and is read in one
									// call. Otherwise the body is gathered in chunks into a
									// MemoryStream.
									if (ResponseStream.CanSeek)
									{
										byte[] ResponseBuffer = new byte[ResponseStream.Length];
										ResponseStream.Read(ResponseBuffer, 0, ResponseBuffer.Length);
										var ResultObje = (CommunicationResponse)CALTADEX.JSON.Serializer.Deserialize(ResponseBuffer);
										// A reply with a non-empty ErrorDescription counts as a
										// failure, so the caller gets a null response and an
										// exception carrying that text.
										if (String.IsNullOrWhiteSpace(ResultObje.ErrorDescription))
										{
											CompleteRequest(ResultObje, null, OnComplete);
										}
										else
										{
											CompleteRequest(null, new Exception(ResultObje.ErrorDescription), OnComplete);
										}
									}
									else
									{
										MemoryStream ResponseBuffer = new MemoryStream();
										ReadResponse(ResponseBuffer, ResponseStream,
											delegate(Exception Exception)
											{
                                                if (Exception != null)
                                                {
                                                    CompleteRequest(null, Exception, OnComplete);
                                                }
                                                else
                                                {
                                                    var ResultObje = (CommunicationResponse)CALTADEX.JSON.Serializer.Deserialize(ResponseBuffer);
                                                    if (String.IsNullOrWhiteSpace(ResultObje.ErrorDescription))
                                                    {
                                                        CompleteRequest(ResultObje, null, OnComplete);
                                                    }
                                                    else
                                                    {
                                                        CompleteRequest(null, new Exception(ResultObje.ErrorDescription), OnComplete);
                                                    }
                                                }
											});
									}
								}
								catch (Exception Ex)
								{
                                    // A failure while getting or parsing the response uses up one
                                    // attempt. With attempts left the whole request is sent again.
                                    this.TryCount--;
                                    if (this.TryCount > 0)
                                        this.SendRequest(ResponseType, OnComplete);
                                    else
                                        CompleteRequest(null, Ex, OnComplete);
								}
							},
						null);
					}
					catch (Exception Ex)
					{
						// The request stream is disposed if it was opened before the failure.
						if (Stream != null)
						{
							Stream.Dispose();
						}
                        this.TryCount--;
                        if (this.TryCount > 0)
                            this.SendRequest(ResponseType, OnComplete);
                        else
						    CompleteRequest(null, Ex, OnComplete);
					}
				}, null);
		}
	}
}
