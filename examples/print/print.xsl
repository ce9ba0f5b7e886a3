<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html"/>
  <xsl:key name="parameter" match="Parameter" use="@ID"/>
  <xsl:key name="menu" match="Menu" use="@ID"/>
  <xsl:template match="/Data">
    <html><body>
      <h1><xsl:value-of select="LocalizedString[@ID='Title']/Value"/>: <xsl:value-of select="Attribute[@ID='DeviceTag']/Value"/></h1>
      <xsl:apply-templates select="Menu[1]"/>
    </body></html>
  </xsl:template>
  <xsl:template match="Menu">
    <h2><xsl:value-of select="Label"/></h2>
    <table>
      <xsl:for-each select="Items/ParameterItem[@IsPrintable='true']">
        <xsl:variable name="p" select="key('parameter', @ID)"/>
        <tr><td><xsl:value-of select="$p/Label"/></td><td><xsl:value-of select="$p/Value"/></td><td><xsl:value-of select="$p/Unit"/></td></tr>
      </xsl:for-each>
    </table>
    <xsl:apply-templates select="key('menu', Items/MenuItem[@IsPrintable='true']/@ID)"/>
  </xsl:template>
</xsl:stylesheet>
