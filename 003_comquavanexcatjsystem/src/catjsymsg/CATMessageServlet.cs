/*
 * Answers a client that posts one serialized response and gets the next command back in the reply.
 * The body is parsed into a CATCommandRespons, and if it carries an _id it is put on the queue
 * named after its pool and id. One message is then taken from the pool's Commands queue and
 * written back as the binary body. A body that does not parse, or one without a pool, gets status
 * 400.
 */
using com.quavanex.catjsystem.catjsymsg;

namespace com.quavanex.catjsystem.catjsymsg
{
	#region Source
	public class CATMessageServlet : CATServlet
	{
		#region Methods
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override void request(string iPath, CATSession iSession, CATServletRequest iRequest)
		{
			CATCommandRespons tRequestRespons = CATCommandRespons.readRespons(iRequest.getInput());
			if (tRequestRespons != null)
			{
				if (tRequestRespons._pool != null)
				{
					if (tRequestRespons._id != null)
					{
						// Queue names are built as pool + "." + id. For pool "p1" and id "7", the
						// response goes to "p1.7" and the command is then read from "p1.Commands".
						CATMessageQueue.getQueue(new java.lang.StringBuffer().append(tRequestRespons._pool).append(".").append(tRequestRespons._id).ToString()).sendMessage(tRequestRespons);
					}
					CATCommandRequest tRequest = (CATCommandRequest)(object)CATMessageQueue.getQueue(new java.lang.StringBuffer().append(tRequestRespons._pool).append(".Commands").ToString()).waitMessage(10000, iPath);
					if (tRequest != null)
					{
						// The command is serialized into memory first, so its exact size is known
						// for the Content-Length header before any body byte is written.
						java.io.ByteArrayOutputStream tStream = new java.io.ByteArrayOutputStream();
						tRequest.stream(tStream);
						iRequest.setContentType("application/octet-stream");
						iRequest.setContentLength(tStream.size());
						java.io.OutputStream tOutput = iRequest.getOutput();
						tStream.writeTo(tOutput);
						tOutput.flush();
					}
					else
					{
						// No message came back from waitMessage, so the reply is an empty body
						// rather than an error status.
						iRequest.setContentLength(0);
					}
				}
				else
				{
					iRequest.sendError(400);
					return;
				}
			}
			else
			{
				iRequest.sendError(400);
				return;
			}
		}
		#endregion
	}
	#endregion
}
