@REM Stand-in for Apache Tomcat's catalina.bat: hands "start" or "stop" to catalina.exe beside it.
@"%CATALINA_HOME%\bin\catalina.exe" %1
